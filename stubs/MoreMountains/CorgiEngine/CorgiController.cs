// Stand-in for the Corgi Engine's CorgiController: forces, gravity, ground and wall contact from the plain 2D physics.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CorgiControllerState
    {
        public bool IsGrounded;
        public bool IsCollidingLeft;
        public bool IsCollidingRight;
    }

    public partial class CorgiController : MonoBehaviour
    {
        public LayerMask PlatformMask;
        public LayerMask MovingPlatformMask;
        public LayerMask OneWayPlatformMask;
        public LayerMask MovingOneWayPlatformMask;
        public float Gravity = -30f;
        public float GroundFriction = 20f;
        public bool TakesFallDamage = true;
        public float FallDamageHeight = 8f;
        public int FallDamage = 10;

        public CorgiControllerState State { get; protected set; } = new CorgiControllerState();
        public Vector2 Speed => _speed;

        protected Vector2 _speed;
        protected bool _gravityActive = true;
        protected bool _horizontalForceSet;
        protected float _fallStartY;

        public virtual void SetForce(Vector2 force) { _speed = force; _horizontalForceSet = true; }
        public virtual void AddForce(Vector2 force) { _speed += force; _horizontalForceSet = true; }
        public virtual void SetHorizontalForce(float x) { _speed.x = x; _horizontalForceSet = true; }
        public virtual void SetVerticalForce(float y) { _speed.y = y; }
        public virtual float GetSpeedX() { return _speed.x; }
        public virtual void GravityActive(bool state) { _gravityActive = state; }

        /// Moves by the current speed, stopping at walls and landing on the platform layers.
        protected virtual void LateUpdate()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            if (_gravityActive && !State.IsGrounded) _speed.y += Gravity * dt;
            if (!_horizontalForceSet && State.IsGrounded) _speed.x = Mathf.MoveTowards(_speed.x, 0f, GroundFriction * dt);
            _horizontalForceSet = false;

            Vector2 half = new Vector2(0.5f, 0.5f);
            Vector2 offset = Vector2.zero;
            BoxCollider2D box = GetComponent<BoxCollider2D>();
            if (box != null) { half = box.size / 2f; offset = box.offset; }
            int mask = PlatformMask | MovingPlatformMask | OneWayPlatformMask | MovingOneWayPlatformMask;
            Vector2 center = (Vector2)transform.position + offset;

            float dx = _speed.x * dt;
            State.IsCollidingLeft = State.IsCollidingRight = false;
            if (dx != 0f)
            {
                float dir = Mathf.Sign(dx);
                // Walls are found with one ray from the box's centre against PlatformMask only, so
                // only a wall level with the centre stops the move; the Corgi Engine's controller
                // casts several horizontal rays spread over the character's height.
                RaycastHit2D wall = Physics2D.Raycast(center, new Vector2(dir, 0f), half.x + Mathf.Abs(dx), PlatformMask);
                if (wall.collider != null)
                {
                    dx = dir * Mathf.Max(0f, wall.distance - half.x);
                    if (dir > 0) State.IsCollidingRight = true; else State.IsCollidingLeft = true;
                    _speed.x = 0f;
                }
            }

            float dy = _speed.y * dt;
            bool wasGrounded = State.IsGrounded;
            State.IsGrounded = false;
            // Only downward motion is tested, with one central ray, so rising motion meets no
            // ceiling in this stub; the Corgi Engine's controller also casts rays above.
            if (dy <= 0f)
            {
                RaycastHit2D ground = Physics2D.Raycast(center, Vector2.down, half.y + Mathf.Abs(dy) + 0.02f, mask);
                if (ground.collider != null)
                {
                    dy = -(ground.distance - half.y);
                    State.IsGrounded = true;
                    _speed.y = 0f;
                }
            }
            transform.position += new Vector3(dx, dy, 0f);

            if (wasGrounded && !State.IsGrounded) _fallStartY = transform.position.y;
            if (!wasGrounded && State.IsGrounded && TakesFallDamage && _fallStartY - transform.position.y > FallDamageHeight)
            {
                Health health = GetComponent<Health>();
                if (health != null) health.Damage(FallDamage, gameObject, 0f, 0f);
            }
            if (State.IsGrounded) _fallStartY = transform.position.y;
        }
    }
}
