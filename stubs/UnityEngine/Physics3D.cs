// Stand-in for the Unity engine's 3D physics types Collider and Collision (data only: the stand-in simulates no
// 3D physics; a test that stands for a collision builds the Collision it sends).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
}
