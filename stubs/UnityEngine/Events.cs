// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: UnityEvent with runtime listeners,
// and the pointer and drag handler interfaces that the driver sends, as Unity's EventSystem does,
// to the first object up the hierarchy that handles them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// Clears every listener, including those that CopyWithListeners keeps as persistent ones,
        /// while Unity's RemoveAllListeners leaves persistent listeners in place.
        /// </summary>
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>A copy for Instantiate: the listeners wired before the copy stay, as persistent ones do.</summary>
        internal UnityEventBase CopyWithListeners()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (var listener in listeners.ToArray())
                listener.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
                listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
                listener(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> listener in listeners.ToArray())
                listener(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => listeners.Add(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> listener in listeners.ToArray())
                listener(arg0, arg1, arg2);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A plain object here with only position and delta, built without arguments, while Unity's
    /// constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
