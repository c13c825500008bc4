// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform and ScriptableObject. Plain objects in memory: the lifecycle, destruction,
// copying and scenes are run by EngineStandIn.Runtime.
using System;
using System.Collections;
using System.Collections.Generic;
using EngineStandIn;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Runtime.Destroy(obj, 0);

        public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => Runtime.Instantiate(original, null, null);

        /// <summary>
        /// Unlike Unity, the rotation argument is ignored; only the position reaches the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Runtime.Instantiate(original, null, position);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Runtime.Instantiate(original, parent, null);

        public static void DontDestroyOnLoad(Object target) => Runtime.DontDestroyOnLoad(target);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Runtime.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var c in go.components)
                {
                    if (c is T t && c)
                        found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Runtime.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var c in go.components)
                {
                    if (c is T t && c)
                        return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal string scene;
        internal bool keptOnLoad;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.owner = this;
            this.components.Add(transform);
            Runtime.Register(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy =>
            activeSelfFlag && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Runtime.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Runtime.AddComponent(this, type);

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                    return t;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t)
                    list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return default;
            var own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value) => Runtime.SendMessage(this, methodName, value);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public override string name
        {
            get { return owner?.name; }
            set { if (owner != null) owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Runtime.Invoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            // Adds the parent's world position alone; unlike Unity, the parents' rotation and
            // scale are not applied.
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// A stored vector, unlike Unity, where it follows the rotation and setting it rotates the
        /// transform.
        /// </summary>
        public Vector3 right { get; set; } = Vector3.right;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        internal void SetParentQuiet(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            bool wasActive = owner.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            Runtime.ParentChanged(owner, wasActive);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Kept apart from position, so unlike Unity, setting one does not move the other.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = type.Name;
            Serialization.FillDefaults(asset);
            Runtime.Message(asset, "Awake");
            Runtime.Message(asset, "OnEnable");
            return asset;
        }
    }
}
