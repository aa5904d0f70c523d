using UnityEngine;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine 
{ 
    public class ShootingTrap : MonoBehaviour 
    {
    public float ShootRate;
    public List<GameObject> Effects;
    public AudioClip Sfx;
    public GameObject ShootProjectile;
    public bool ShootRight = true;
    public int Damage = 50;
        
        private float _timeToShoot = 0f;
        /// <summary>
        /// Use this for initialization
        /// </summary>
        public void Start()
        {
            // The timer runs from the shared update manager rather than Update, so it must be
            // unregistered on destroy.
            CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }
        

        /// <summary>
        /// Every frame we advance our timer and shoot once it reaches the shoot rate.
        /// </summary>
        public void UpdateHandler()
        {
            _timeToShoot += Time.deltaTime;
            // The timer resets to zero and does not carry the overshoot over, so over time the
            // shots drift slightly later than one per ShootRate.
            if (_timeToShoot >= ShootRate)
            {
                Shoot();
                _timeToShoot = 0f;
            }
        }


        /// <summary>
        /// Shoots a new projectile, playing sounds and spawning particles on the way.
        /// </summary>
        public void Shoot()
        {
            // we play the shoot sfx
            if (Sfx != null)
            {
                SoundManager.Instance.PlaySound(Sfx, transform.position, 0f, false);
            }

            // we play our particle effect
            SetParticleEffects();
            // we send our projectile in the world
            SpawnProjectile(transform.position);
        }

        /// <summary>
        /// Spawns the particle effects
        /// </summary>
        public virtual void SetParticleEffects()
        {
            if (Effects == null) { return; }
            foreach (GameObject effect in Effects)
            {
                GameObject spawnedEffect = Instantiate(effect);
                // Effects are parented to a Character found up the hierarchy, so this trap must
                // sit under a Character when Effects is set.
                spawnedEffect.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
                int direction = 1;
                if (!GetComponentInParent<Character>().IsFacingRight)
                {
                    direction = -1;
                }
                spawnedEffect.transform.position += new Vector3(0 * direction, -1f, 0f);
            }
        }

        /// <summary>
        /// Spawns a new object and positions/resizes it
        /// </summary>
        /// <returns>The object.</returns>
        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
            {
                // we instantiate a new object and make sure it's not null
                GameObject nextGameObject = Instantiate(ShootProjectile);            // mandatory checks
                if (nextGameObject == null) { return null; }
                // we position the object
                nextGameObject.transform.position = spawnPosition;
                // we set its direction
                Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
                {
                // The projectile has no weapon; its damage comes only from the touch component,
                // which the prefab must carry.
                projectile.SetWeapon(null);
                projectile.SetOwner(this.gameObject);
                projectile.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
                }            // we activate the object
            nextGameObject.gameObject.SetActive(true);
                if (projectile != null)
                {
                    // The direction comes from the ShootRight setting, not from any character's
                    // facing.
                    projectile.SetDirection(transform.right * ((ShootRight) ? 1 : -1), transform.rotation, ShootRight);
            }            // we spawn the trail particles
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
