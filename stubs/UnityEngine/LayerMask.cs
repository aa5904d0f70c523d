// Stand-in for the Unity engine's LayerMask (a bit mask of layers, with the project's layer names).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The built-in layers and the game's own layers, as named in the project's tag manager.
        static readonly string[] _names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Platforms", "OneWayPlatforms", "Player", "Enemies", "Projectiles", "MovingPlatforms",
            "MovingOneWayPlatforms", "PlayerProjectiles", "EnemyProjectiles", "Foreground", "Background",
            "", "", "", "", "", "", "", "", "", "", "", "", "",
        };

        [SerializeField] int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? _names[layer] : "";
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(_names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
