// Stand-in for the MoreMountains poolable object (in the CorgiEngine namespace, where all its callers reach it).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class PoolableObject : MonoBehaviour
    {
        /// Seconds before the object turns itself off (0: never).
        public float LifeTime = 0f;

        protected virtual void OnEnable()
        {
            if (LifeTime > 0f) Invoke("Deactivate", LifeTime);
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }

        /// Nothing listens for the end of a spawn here.
        public virtual void TriggerOnSpawnComplete() { }
    }
}
