/*
 * A variant of the shoot-on-sight AI. Instead of starting a weapon shot when its ray hits, it
 * spawns a new projectile two units above itself whenever SpecialSight is set and the cooldown has
 * run out. The inherited loop still raycasts and counts the cooldown down; only the attack step is
 * replaced, so this class does no blocking. Each projectile takes the
 * CharacterHandleStaminaWeapon's current weapon, this object as owner and DamageCaused as its
 * touch damage.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class AIShootHomingMob : AIShootOnSightExtended
    {
        public GameObject Projectile;
        public int DamageCaused;
        public AudioClip ShootSfx;
        public float ActiveDuration = 2f;

        private CharacterHandleStaminaWeapon _chsw;

        protected override void Start()
        {
            base.Start();
            _chsw = GetComponent<CharacterHandleStaminaWeapon>();
        }

        protected override void AttackBehaviour()
        {
            if (SpecialSight == true && _attackCooldownLeft <= 0f && _character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead)
            {
                // The cooldown restarts before the spawn. With attackCooldown 2, the next shot
                // comes about two seconds of in-range ticks later, because the base loop subtracts
                // deltaTime only while the player is near.
                _attackCooldownLeft = attackCooldown;
                if (ShootSfx != null)
                {
                    SoundManager.Instance.PlaySound(ShootSfx, transform.position);
                }
                SpawnProjectile(transform.position + Vector3.up * 2);
            }
        }

        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            /// we instantiate the projectile and make sure it's not null
            GameObject nextGameObject = GameObject.Instantiate(Projectile);

            // mandatory checks
            if (nextGameObject == null) { return null; }
            // The prefab must carry a PoolableObject even though it is instantiated rather than
            // taken from a pool; without one this throws.
            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }

            // we position the object
            nextGameObject.transform.position = spawnPosition;

            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
            {
                projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(gameObject);
                projectile.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = DamageCaused;
            }

            // we activate the object
            nextGameObject.gameObject.SetActive(true);

            if (projectile != null)
            {
                // The direction is set after activation. Facing left flips transform.right, so
                // (1,0,0) becomes (-1,0,0).
                projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
            }

            // we trigger its spawn event if it has one
            if (triggerObjectActivation)
            {
                if (nextGameObject.GetComponent<PoolableObject>() != null)
                {
                    nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return nextGameObject;
        }
    }
}
