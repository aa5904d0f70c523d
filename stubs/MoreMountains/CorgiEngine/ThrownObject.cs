// Stand-in for the Corgi Engine's ThrownObject: a projectile thrown forward that falls in an arc under gravity.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class ThrownObject : Projectile
    {
        public float Gravity = -20f;
        protected float _fallSpeed;

        protected override void Initialization()
        {
            base.Initialization();
            _fallSpeed = 0f;
        }

        /// Moves along Direction like a projectile, while gravity pulls it down faster each frame.
        public override void Movement()
        {
            _fallSpeed += Gravity * Time.deltaTime;
            base.Movement();
            transform.position += Vector3.up * _fallSpeed * Time.deltaTime;
        }
    }
}
