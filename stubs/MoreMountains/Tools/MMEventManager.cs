// Stand-in for the MoreMountains Tools' MMEventManager event bus (plain, runs the scripts).
using System;
using System.Collections.Generic;

namespace MoreMountains.Tools
{
    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    public static class MMEventManager
    {
        static readonly Dictionary<Type, List<object>> _listeners = new Dictionary<Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (!_listeners.TryGetValue(typeof(T), out var list))
                _listeners[typeof(T)] = list = new List<object>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public static void RemoveListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (_listeners.TryGetValue(typeof(T), out var list)) list.Remove(listener);
        }

        /// Sends the event to every listener registered for its type.
        public static void TriggerEvent<T>(T evt) where T : struct
        {
            if (!_listeners.TryGetValue(typeof(T), out var list)) return;
            // Calls a snapshot of the listeners in registration order, while MMTools calls its
            // list from the last one back.
            foreach (MMEventListener<T> l in list.ToArray()) l.OnMMEvent(evt);
        }
    }
}
