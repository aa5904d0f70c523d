// Stand-in for the Unity engine's Rigidbody2D (plain: its velocity moves its object each physics step; no gravity or collision response).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position { get => transform.position; set => MovePosition(value); }

        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>One physics step: a simulated, non-static body moves by its velocity.</summary>
        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || velocity == Vector2.zero) return;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
