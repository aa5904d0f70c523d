// Stand-in for the Unity engine's Input, driven by the host or a test through SetKey, SetAxis and SetButton.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> _held = new HashSet<string>(), _pendingDown = new HashSet<string>(), _pendingUp = new HashSet<string>();
        static readonly HashSet<string> _down = new HashSet<string>(), _up = new HashSet<string>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        /// <summary>Driver: presses or releases a key; a press reads as GetKeyDown in the next frame only.</summary>
        public static void SetKey(KeyCode key, bool down) => Set(key.ToString(), down);
        /// <summary>Driver: presses or releases a virtual button (GetButton*).</summary>
        public static void SetButton(string buttonName, bool down) => Set("button:" + buttonName, down);
        /// <summary>Driver: sets a virtual axis (GetAxis*).</summary>
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        static void Set(string id, bool down)
        {
            if (down == _held.Contains(id)) return;
            if (down) { _held.Add(id); _pendingDown.Add(id); } else { _held.Remove(id); _pendingUp.Add(id); }
        }

        internal static void BeginFrame()
        {
            _down.UnionWith(_pendingDown); _up.UnionWith(_pendingUp);
            _pendingDown.Clear(); _pendingUp.Clear();
        }
        internal static void EndFrame() { _down.Clear(); _up.Clear(); }
        internal static void Reset() { _held.Clear(); _pendingDown.Clear(); _pendingUp.Clear(); EndFrame(); _axes.Clear(); }

        public static bool GetKey(KeyCode key) => _held.Contains(key.ToString()) || _up.Contains(key.ToString()) && _down.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key.ToString());
        public static bool GetButton(string buttonName) => _held.Contains("button:" + buttonName);
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool anyKeyDown => _down.Count > 0;
    }
}
