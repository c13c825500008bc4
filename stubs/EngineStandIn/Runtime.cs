// The engine stand-in's core: it plays the part of Unity's player loop for the objects in memory.
// It sends the lifecycle messages by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy), runs coroutines, Invoke and timed calls on simulated time, destroys objects at the end
// of the frame, copies hierarchies for Instantiate, and loads scenes. An exception in a message,
// coroutine or callback is logged and kept in Exceptions, and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace EngineStandIn
{
    public static class Runtime
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float waitUntil;
            public int lastFrame;
            public Coroutine handle = new Coroutine();
        }

        class Timer
        {
            public float at;
            public Object owner;
            public Action action;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static string sceneToLoad;

        /// <summary>Every line logged through Debug, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Exceptions thrown by messages, coroutines and callbacks, caught and logged.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Where the log is printed; null prints nothing.</summary>
        public static TextWriter Output = Console.Out;

        public static string ActiveScene { get; private set; }
        public static int FrameCount { get; private set; }

        /// <summary>Forgets every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.isDestroyed = true;
                foreach (var c in go.components)
                    c.isDestroyed = true;
            }
            objects.Clear();
            pendingStart.Clear();
            routines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            sceneToLoad = null;
            ActiveScene = null;
            FrameCount = 0;
            Log.Clear();
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            Application.Reset();
            AudioListener.volume = 1;
        }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods and loads the first scene.</summary>
        public static void Boot(string firstScene, params Assembly[] assemblies)
        {
            var methods = assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.attribute != null)
                .ToList();
            // Every load type except AfterSceneLoad runs here in one pass, in reflection order.
            // Unity instead runs them in stages: SubsystemRegistration, AfterAssembliesLoaded,
            // BeforeSplashScreen, then BeforeSceneLoad.
            foreach (var x in methods.Where(x => x.attribute.loadType != RuntimeInitializeLoadType.AfterSceneLoad))
                Call(null, x.method, new object[0]);
            LoadSceneNow(firstScene);
            foreach (var x in methods.Where(x => x.attribute.loadType == RuntimeInitializeLoadType.AfterSceneLoad))
                Call(null, x.method, new object[0]);
        }

        /// <summary>One frame of 1/60 s: timers, Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance();

            foreach (var timer in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (ReferenceEquals(timer.owner, null) || timer.owner)
                    Call(timer.action);
            }

            // Unlike Unity's player loop, a frame here has no FixedUpdate and no physics step.
            RunStarts();
            foreach (var c in Behaviours())
            {
                if (c.started && Alive(c))
                    Message(c, "Update");
            }
            RunRoutines(false);
            foreach (var c in Behaviours())
            {
                if (c.started && Alive(c))
                    Message(c, "LateUpdate");
            }
            RunRoutines(true);

            ProcessDestroys();
            if (sceneToLoad != null)
                LoadSceneNow(sceneToLoad);
            Input.EndFrame();
        }

        public static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.isDestroyed).ToList();

        static List<Behaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToList();

        static bool Alive(Component c) => !c.isDestroyed && c is Behaviour b && b.enabled && c.owner.activeInHierarchy;

        // ---------------------------------------------------------------- logging

        internal static void WriteLog(string line)
        {
            lock (Log)
            {
                Log.Add(line);
                Output?.WriteLine(line);
            }
        }

        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
                e = t.InnerException;
            lock (Log)
                Exceptions.Add(e);
            WriteLog("Exception: " + e);
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out var cached))
                return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(Methods).FirstOrDefault(m => m.Name == name && !m.IsAbstract &&
                    !m.ContainsGenericParameters && m.GetParameters().Length == args);
            }
            methodCache[key] = found;
            return found;
        }

        static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>Calls the method of that name on target if it has one; true when it did.</summary>
        public static bool Message(object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
                return false;
            Call(target, method, args);
            return true;
        }

        /// <summary>Sends a message to every component of the object, as GameObject.SendMessage.</summary>
        public static void SendMessage(GameObject go, string name, object value)
        {
            foreach (var c in go.components.ToList())
            {
                if (c.isDestroyed)
                    continue;
                if (!Message(c, name, value))
                    Message(c, name);
            }
        }

        /// <summary>Sends a message to every active component, as the player does for OnApplicationPause.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var c in Behaviours())
            {
                if (Alive(c))
                    Message(c, name, args);
            }
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Register(GameObject go)
        {
            go.scene = ActiveScene;
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Only the first type of each RequireComponent is added in this stub. Unity's
            // attribute can name up to three types and adds all of them.
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (go.components.All(c => !require.m_Type0.IsInstanceOfType(c)))
                    AddComponent(go, require.m_Type0);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = go;
            go.components.Add(component);
            Serialization.FillDefaults(component);
            if (go.activeInHierarchy)
                Awaken(component);
            return component;
        }

        static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.isDestroyed && c.owner.activeInHierarchy)
            {
                Message(c, "OnEnable");
                if (!c.started)
                    pendingStart.Add(c);
            }
        }

        static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (!go.activeInHierarchy)
                    return;
                if (!c.isDestroyed)
                    Awaken(c);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                    ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c.awoken && c is Behaviour b && b.enabled && !c.isDestroyed)
                    Message(c, "OnDisable");
                if (c is MonoBehaviour m)
                    StopCoroutines(m);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    DeactivateTree(child.gameObject);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value)
                return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            bool now = go.activeInHierarchy;
            if (!was && now)
                ActivateTree(go);
            else if (was && !now)
                DeactivateTree(go);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (go.transform.parent != null)
            {
                go.scene = Root(go.transform.parent.gameObject).scene;
            }
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
                ActivateTree(go);
            else if (wasActive && !now)
                DeactivateTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.isDestroyed || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
            {
                Message(b, "OnEnable");
                if (!b.started)
                    pendingStart.Add(b);
            }
            else
            {
                Message(b, "OnDisable");
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var c in batch)
                {
                    if (c.started || !Alive(c))
                        continue;
                    c.started = true;
                    Message(c, "Start");
                }
            }
        }

        static GameObject Root(GameObject go)
        {
            while (go.transform.parent != null)
                go = go.transform.parent.gameObject;
            return go;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keptOnLoad = true;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            if (original is ScriptableObject asset)
            {
                var copyAsset = ScriptableObject.CreateInstance(asset.GetType());
                Serialization.CopyFields(asset, copyAsset, new Dictionary<Object, Object>());
                copyAsset.name = asset.name + "(Clone)";
                return (T)(Object)copyAsset;
            }
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParentQuiet(parent);
                copy.scene = Root(parent.gameObject).scene;
            }
            if (position.HasValue)
                copy.transform.position = position.Value;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    Serialization.CopyFields(from, pair.Value, map);
            }
            foreach (var pair in map)
            {
                if (pair.Key is GameObject from)
                    ((GameObject)pair.Value).activeSelfFlag = from.activeSelfFlag;
            }
            if (copy.activeInHierarchy)
                ActivateTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            copy.activeSelfFlag = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            // This stub copies only local position and scale, plus the anchored position of a
            // RectTransform. Unity's Instantiate also copies rotation and the other transform and
            // RectTransform values.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
                ((RectTransform)copy.transform).anchoredPosition = rect.anchoredPosition;
            foreach (var c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                    continue;
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.owner = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentQuiet(copy.transform);
            }
            return copy;
        }

        // ---------------------------------------------------------------- Destroy

        internal static void Destroy(Object obj, float t)
        {
            if (!obj)
                return;
            if (t > 0)
                timers.Add(new Timer { at = Time.time + t, action = () => Destroy(obj, 0) });
            else if (!pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                    DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    DeactivateTree(go);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform removes its whole GameObject in this stub. Unity refuses
                // to destroy a Transform and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.owner.activeInHierarchy)
                    Message(c, "OnDisable");
                if (c.awoken)
                    Message(c, "OnDestroy");
                if (c is MonoBehaviour m)
                    StopCoroutines(m);
                c.owner.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToList())
                DestroyTree(child.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (c.awoken && !(c is Transform))
                    Message(c, "OnDestroy");
                if (c is MonoBehaviour m)
                    StopCoroutines(m);
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
            objects.Remove(go);
        }

        // ---------------------------------------------------------------- scenes

        internal static void RequestScene(string name) => sceneToLoad = name;

        static void LoadSceneNow(string name)
        {
            sceneToLoad = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                DestroyNow(go);
            ActiveScene = name;
            SceneManager.RaiseSceneLoaded(name);
        }

        // ---------------------------------------------------------------- coroutines and timers

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList())
                Finish(r);
        }

        static void Finish(Routine r)
        {
            r.handle.isDone = true;
            routines.Remove(r);
        }

        static void Step(Routine r)
        {
            r.lastFrame = FrameCount;
            while (true)
            {
                var top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(r);
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    r.stack.Push(inner);
                    continue;
                }
                r.wait = top.Current;
                if (r.wait is WaitForSeconds seconds)
                    r.waitUntil = Time.time + seconds.seconds;
                return;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r))
                    continue;
                bool ready;
                if (r.wait is WaitForEndOfFrame)
                    ready = endOfFrame;
                else if (endOfFrame || r.lastFrame >= FrameCount)
                    ready = false;
                else if (r.wait is WaitForSeconds)
                    ready = Time.time >= r.waitUntil;
                else if (r.wait is Coroutine other)
                    ready = other.isDone;
                else
                    ready = true;
                if (ready)
                    Step(r);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            // A method name that does not exist is ignored silently here, because Message just
            // returns false. Unity logs an error saying the Invoke could not be called.
            Schedule(owner, delay, () => Message(owner, methodName));
        }

        /// <summary>Calls action after delay seconds of game time, unless owner is destroyed by then.</summary>
        public static void Schedule(Object owner, float delay, Action action)
        {
            timers.Add(new Timer { at = Time.time + delay, owner = owner, action = action });
        }
    }
}
