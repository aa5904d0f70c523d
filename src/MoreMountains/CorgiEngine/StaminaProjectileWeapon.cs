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
            if (ProjectilePrefab == null) return null;
            bool facingRight = Owner == null || Owner.IsFacingRight;
            Vector3 offset = new Vector3(facingRight ? ProjectileSpawnOffset.x : -ProjectileSpawnOffset.x, ProjectileSpawnOffset.y, ProjectileSpawnOffset.z);
            GameObject spawned = Instantiate(ProjectilePrefab, transform.position + offset, Quaternion.identity);
            Projectile projectile = spawned.GetComponent<Projectile>();
            if (projectile != null)
            {
                projectile.SetWeapon(this);
                if (Owner != null) projectile.SetOwner(Owner.gameObject);
                projectile.SetDirection(facingRight ? Vector3.right : Vector3.left, Quaternion.identity, facingRight);
            }
            return spawned;
        }
    }
}
