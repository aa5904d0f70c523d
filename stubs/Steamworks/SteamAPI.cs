// Stand-in for Steamworks.NET's SteamAPI: a small local Steam client (in-memory session, queued callbacks).
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool Initialized;
        internal static AppId_t AppId;
        internal static readonly HashSet<string> Achievements = new HashSet<string>();
        internal static readonly List<string> UnstoredAchievements = new List<string>();
        static readonly Queue<object> _pending = new Queue<object>();
        static readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();

        /// Starts a fresh session (no achievements, callbacks or handlers) for the app named in steam_appid.txt (480, the test app, without one).
        public static bool Init()
        {
            Achievements.Clear();
            UnstoredAchievements.Clear();
            _pending.Clear();
            _handlers.Clear();
            uint id = 480;
            if (File.Exists("steam_appid.txt")) uint.TryParse(File.ReadAllText("steam_appid.txt").Trim(), out id);
            AppId = new AppId_t(id);
            Initialized = true;
            return true;
        }

        public static void Shutdown()
        {
            Initialized = false;
            _pending.Clear();
            _handlers.Clear();
        }

        /// Delivers the queued callbacks to the handlers registered with Callback<T>.Create.
        public static void RunCallbacks()
        {
            while (_pending.Count > 0)
            {
                object callback = _pending.Dequeue();
                if (!_handlers.TryGetValue(callback.GetType(), out List<Delegate> handlers)) continue;
                foreach (Delegate handler in handlers.ToArray()) handler.DynamicInvoke(callback);
            }
        }

        internal static void Queue(object callback)
        {
            _pending.Enqueue(callback);
        }

        internal static void Register(Type type, Delegate handler)
        {
            if (!_handlers.TryGetValue(type, out List<Delegate> list)) _handlers[type] = list = new List<Delegate>();
            list.Add(handler);
        }
    }
}
