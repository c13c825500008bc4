/*
 * Change objects are reused. GetChange takes one from a pool shared by every dispatcher of the
 * same T, or makes a new one. The caller fills it in and passes it to dispatchChange, which runs
 * the listeners registered for the given type and then puts it back in the pool. Pool access is
 * locked, but the listener table is not.
 */
using System;
using System.Collections.Generic;

namespace ru.melvanor.change_dispathcher
{
    public class ChangeDispatcher<T> where T : ChangeObject, new()
    {
        /// <summary>
        /// Static, so there is one pool for each closed type T, shared by all dispatcher instances
        /// of that T.
        /// </summary>
        static readonly Stack<T> pool = new Stack<T>();

        readonly Dictionary<ChangeType, List<Action<T>>> listeners = new Dictionary<ChangeType, List<Action<T>>>();

        public static T GetChange()
        {
            lock (pool)
            {
                // When the pool is empty a new T is made, so the pool only grows as changes are
                // returned.
                return pool.Count > 0 ? pool.Pop() : new T();
            }
        }

        public void addChangeListener(ChangeType type, Action<T> listener)
        {
            // The first listener for a type creates its list. Adding the same listener twice makes
            // it run twice.
            if (!listeners.ContainsKey(type))
            {
                listeners.Add(type, new List<Action<T>>());
            }
            listeners[type].Add(listener);
        }

        /// <summary>
        /// Sets the change's type, calls that type's listeners, then clears the change and returns it to the pool.
        /// </summary>
        public void dispatchChange(T change, ChangeType type)
        {
            change.type = type;

            List<Action<T>> list;
            if (listeners.TryGetValue(type, out list))
            {
                // Runs over a copy, so a listener may add listeners for the same type during the
                // dispatch without changing the list being walked.
                foreach (var listener in list.ToArray())
                {
                    listener(change);
                }
            }

            // This also happens when no listener is registered. The change is then reused, so
            // neither the caller nor a listener should hold on to it after dispatchChange returns.
            change.clear();
            lock (pool)
            {
                pool.Push(change);
            }
        }
    }
}
