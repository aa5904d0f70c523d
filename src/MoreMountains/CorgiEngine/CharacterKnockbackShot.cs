/*
 * KnockbackShot enters the Ability3 movement state and plays the start sound. ApplyKnockbackShot
 * then spawns the particle effects and fires one ShockwaveProjectile from 2 units above the caster
 * in its facing direction. SpawnProjectile copies Damage onto the projectile's
 * StaminaWeaponDamageOnTouch before activating it, and registers the current weapon and this
 * object as its weapon and owner. The "KnockbackShot" animator bool follows the Ability3 state.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterKnockbackShot : CharacterAbility {

		public float AbilityCastTime;

		public int Damage = 50;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;

		/// <summary>
		/// Must have a PoolableObject component. If it has a Projectile component, it also needs a
		/// StaminaWeaponDamageOnTouch.
		/// </summary>
		public GameObject ShockwaveProjectile;

		public override string HelpBoxText() { return "BOSS ABILITY - Knockback Shot (For Skeleton Archer boss)"; }

		public virtual void KnockbackShot()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay()) || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
	        {
	            return;
	        }

	        // Ability4 is not in the guard above, so the shot can start from that state.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability3);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();

	    }

        public void ApplyKnockbackShot()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();

            //Spawn shockwave projectile
            SpawnProjectile(transform.position + Vector3.up * 2f, triggerObjectActivation: true);
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {

                    GameObject explosion = Instantiate(effect);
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
	        RegisterAnimatorParameter("KnockbackShot", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "KnockbackShot", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);  
	    }

		/// <summary>
		/// Throws when the spawned copy lacks a PoolableObject; it returns null only if Instantiate
		/// gives null.
		/// </summary>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			GameObject nextGameObject = Instantiate(ShockwaveProjectile);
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
                // Written before SetActive(true), so the projectile becomes active only once
                // Damage is in place.
                projectile.GetComponent<StaminaWeaponDamageOnTouch> ().DamageCaused = Damage;
			}
			//we activate the object
			nextGameObject.gameObject.SetActive(true);
			if (projectile != null)
			{
				// For a left-facing caster this is transform.right * -1 with a false flag.
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
			}
			//we activate its poolable object component
			if (triggerObjectActivation)
			{
				if (nextGameObject.GetComponent<PoolableObject>() != null)
				{
					// Skipped when triggerObjectActivation is false; ApplyKnockbackShot passes
					// true.
					nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
				}
			}
			return (nextGameObject);
		}
	}
}
