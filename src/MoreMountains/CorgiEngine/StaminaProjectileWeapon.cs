using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// A stamina weapon (the bow) whose attack animation event spawns its projectile.
    public class StaminaProjectileWeapon : StaminaWeapon
    {
        public GameObject ProjectilePrefab;
        /// Where the projectile appears, relative to the weapon, mirrored when the owner faces left.
        public Vector3 ProjectileSpawnOffset;

        public virtual GameObject EventSpawnProjectile()
        {
            bool facingRight = Owner.IsFacingRight;
            Vector3 offset = new Vector3(facingRight ? ProjectileSpawnOffset.x : -ProjectileSpawnOffset.x, ProjectileSpawnOffset.y, ProjectileSpawnOffset.z);
            GameObject spawned = Instantiate(ProjectilePrefab, transform.position + offset, Quaternion.identity);
            Projectile projectile = spawned.GetComponent<Projectile>();
            projectile.SetWeapon(this);
            projectile.SetOwner(Owner.gameObject);
            projectile.SetDirection(facingRight ? Vector3.right : Vector3.left, Quaternion.identity, facingRight);
            return spawned;
        }
    }
}
