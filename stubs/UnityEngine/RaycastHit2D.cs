// Stand-in for the Unity engine's RaycastHit2D (what a 2D cast hit; true when it hit a collider).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public float distance { get; set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
