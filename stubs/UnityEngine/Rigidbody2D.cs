// Stand-in for the Unity engine's Rigidbody2D (plain: its velocity moves its object each physics step; no gravity or collision response).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;

        /// <summary>One physics step: the body moves by its velocity.</summary>
        internal void Step(float dt)
        {
            if (velocity == Vector2.zero) return;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
