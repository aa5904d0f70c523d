/*
 * Freeze puts the character into the Ability4 movement state and plays the start sound.
 * ApplyFFEffect, which nothing in this class calls, produces the actual blast. The blast spawns
 * the particle effects under the character, fires two copies of FlashFreezePrefab from the
 * character's position in opposite directions, each carrying this ability's Damage, and shakes the
 * main camera. UpdateAnimator ties the "FlashFreeze" animator bool to the Ability4 state, so the
 * animation lasts exactly as long as the character stays in that state.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterFlashFreeze : CharacterAbility {

		public float AbilityCastTime;

        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;

        /// <summary>
        /// Must carry a PoolableObject component or SpawnProjectile throws. If it has a Projectile
        /// component, it also needs a StaminaWeaponDamageOnTouch for the damage to be written.
        /// </summary>
        public GameObject FlashFreezePrefab;

		/// <summary>
		/// Stored as a float but truncated to int when handed to the projectile, so 50.9 deals 50.
		/// </summary>
		public float Damage = 50;

		public virtual void Freeze()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay()) || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3) || (_movement.CurrentState == CharacterStates.MovementStates.Ability4))
	        {
	            return;
	        }

	        // The guard above rejects every AbilityN state, Ability4 included, so calling Freeze
	        // again while the cast is running neither restarts it nor replays the start sound.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability4);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();
	    }

        public void ApplyFFEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();

            //Spawn projectile left side
            SpawnProjectile(transform.position, reverse: false, triggerObjectActivation: true);
            //Spawn right side
            SpawnProjectile(transform.position, reverse: true, triggerObjectActivation: true);

            //shake camera
            Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.2f);
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {

                    GameObject explosion = Instantiate(effect);
                    // Passing false keeps the prefab's local position and rotation, so the effect
                    // is placed relative to the character rather than at the prefab's world
                    // position.
                    explosion.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int direction = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        direction = -1;
                    }
                    // The x term is zero whichever way the character faces, so each effect only
                    // moves one unit down in world space.
                    explosion.transform.position += new Vector3(0 * direction, -1, 0);
                }
            }
        }

        protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("FlashFreeze", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "FlashFreeze", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);  
	    }

        /// <summary>
        /// When reverse is false the projectile travels along the facing direction; when it is true
        /// it travels the opposite way. ApplyFFEffect calls this once with each value to cover both
        /// sides.
        /// </summary>
        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool reverse, bool triggerObjectActivation = true)
        {
            GameObject nextGameObject = Instantiate(FlashFreezePrefab);
            //assert that the projectile isn't null, we exit if it is
            if (nextGameObject == null)
            {
                return null;
            }
            //we check that our object is actually poolable
            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            nextGameObject.transform.position = spawnPosition;
            //we get the projectile and sets its parameters
            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
            {
                projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(gameObject);
                // This overrides whatever damage the prefab had. It runs before SetActive(true),
                // so the value is already in place when the object goes live.
                projectile.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = (int)Damage;
            }
            //we activate the object
            nextGameObject.gameObject.SetActive(true);
            if (projectile != null)
            {
                if (reverse)
                {
                    // For a right-facing character this gives transform.right * -1 and a false
                    // flag, i.e. leftward; the third argument always matches the chosen direction.
                    projectile.SetDirection(transform.right * (_character.IsFacingRight ? -1 : 1), transform.rotation, !_character.IsFacingRight);
                }
                else
                {
                    projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
                }
            }
            //we activate its poolable object component
            if (triggerObjectActivation)
            {
                if (nextGameObject.GetComponent<PoolableObject>() != null)
                {
                    // Only runs when triggerObjectActivation is true. The component is known to
                    // exist here because the earlier check throws otherwise.
                    nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return (nextGameObject);
        }

    }
}
