// Stand-in for the Corgi Engine's CameraController (plain: follows a target and zooms by field of view).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CameraController : MonoBehaviour
    {
        public Transform Target;
        public Vector3 Offset = new Vector3(0f, 0f, -10f);
        /// Field of view while zoomed in, as a fraction of the normal one.
        public float ZoomFactor = 0.5f;
        public bool Zoomed;

        protected float _normalFieldOfView;

        protected virtual void LateUpdate()
        {
            if (Target != null)
                transform.position = Target.position + Offset;
        }

        public virtual void ZoomInOn(GameObject target)
        {
            Camera camera = GetComponent<Camera>();
            if (!Zoomed)
                _normalFieldOfView = camera.fieldOfView;
            Zoomed = true;
            camera.fieldOfView = _normalFieldOfView * ZoomFactor;
            Target = target.transform;
        }

        public virtual void ZoomOut()
        {
            if (Zoomed)
                GetComponent<Camera>().fieldOfView = _normalFieldOfView;
            Zoomed = false;
            FollowPlayer();
        }

        public virtual void FollowBoss(Health boss)
        {
            Target = boss.transform;
        }

        public virtual void FollowPlayer()
        {
            Target = LevelManager.Instance.Players[0].transform;
        }
    }
}
