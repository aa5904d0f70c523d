// Stand-in for the Unity engine's CharacterController: Move translates the object; with no 3D physics here,
// it lands on the 2D colliders below it.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            isGrounded = false;
            if (motion.y <= 0f)
            {
                foreach (RaycastHit2D ground in Physics2D.RaycastAll(transform.position, Vector2.down, -motion.y))
                {
                    if (ground.collider.gameObject == gameObject) continue;
                    motion.y = -ground.distance;
                    isGrounded = true;
                    break;
                }
            }
            transform.position += motion;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
}
