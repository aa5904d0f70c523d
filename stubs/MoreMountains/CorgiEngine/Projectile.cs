// Stand-in for the Corgi Engine's Projectile: set up when spawned or enabled, moves each frame along its direction.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class Projectile : MonoBehaviour
    {
        public float Speed = 200f;
        public float Acceleration = 0f;
        public Vector3 Direction = Vector3.left;
        public bool ProjectileIsFacingRight = true;

        protected Vector3 _movement;
        protected GameObject _owner;
        protected float _initialSpeed = -1f;

        protected virtual void OnEnable()
        {
            Initialization();
        }

        protected virtual void Initialization()
        {
            if (_initialSpeed < 0f) _initialSpeed = Speed;
            Speed = _initialSpeed;
        }

        protected virtual void Update()
        {
            Movement();
        }

        /// Moves by Direction times a tenth of Speed per second, then accelerates.
        public virtual void Movement()
        {
            _movement = Direction * (Speed / 10f) * Time.deltaTime;
            transform.position += _movement;
            Speed += Acceleration * Time.deltaTime;
        }

        public virtual void SetDirection(Vector3 newDirection, Quaternion newRotation, bool spawnerIsFacingRight = true)
        {
            Direction = newDirection;
            if (ProjectileIsFacingRight != spawnerIsFacingRight) Flip();
            transform.rotation = newRotation;
        }

        public virtual void Flip()
        {
            ProjectileIsFacingRight = !ProjectileIsFacingRight;
            Vector3 s = transform.localScale;
            transform.localScale = new Vector3(-s.x, s.y, s.z);
        }

        /// <summary>
        /// Empty in this stub, so the firing weapon is not kept; the Corgi Engine's Projectile
        /// stores it as the weapon it was fired from.
        /// </summary>
        public virtual void SetWeapon(Weapon newWeapon) { }

        /// The owner is never hurt by its own projectile.
        public virtual void SetOwner(GameObject newOwner)
        {
            _owner = newOwner;
            StaminaWeaponDamageOnTouch damage = GetComponent<StaminaWeaponDamageOnTouch>();
            if (damage != null && newOwner != null) damage.IgnoreGameObject(newOwner);
        }

        public virtual GameObject GetOwner() { return _owner; }
    }
}
