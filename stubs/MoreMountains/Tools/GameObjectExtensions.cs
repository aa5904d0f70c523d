// Stand-in for MoreMountains.Tools' GameObject extensions.
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class GameObjectExtensions
    {
        public static T GetComponentNoAlloc<T>(this GameObject self) where T : Component
        {
            return self.GetComponent<T>();
        }
    }
}
