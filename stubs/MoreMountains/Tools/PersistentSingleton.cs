// Stand-in for the MoreMountains.Tools PersistentSingleton<T> (one instance kept across scene loads).
using UnityEngine;

namespace MoreMountains.Tools
{
    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(transform.root.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
