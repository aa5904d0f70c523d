/*
 * Fires projectiles in quick succession during a timed cast. RapidFire enters Ability1, plays the
 * sounds, spawns the effect prefabs and starts AbilityCasting, which ends the ability after
 * AbilityCastTime seconds. Each FireProjectile call during that window launches one projectile 2.5
 * units above the character through SpawnProjectile. SpawnProjectile assigns the current weapon
 * and owner, activates the projectile and aims it along the facing direction.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;
using System.Collections.Generic;
using System;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to fire projectiles in quick succession
	/// </summary>
	public class CharacterRapidFire : CharacterAbility 
	{
		public float AbilityCastTime;
		public float AbilityCooldown;

		public List<GameObject> Effects;

		public List<GameObject> EffectsOnEnemy;

        public GameObject RapidFireProjectile;

		public float Damage = 50;
		public Vector2 AreaOffset = new Vector2 (1,0);

		public override string HelpBoxText() { return "BOSS ABILITY - Rapid Fire"; }

		public virtual void RapidFire()
		{
			// Rejected while in Ability1, the state this cast uses, so a second cast cannot start
			// until AbilityCasting has ended the first.
			if (!AbilityPermitted 
				|| !IsOurStateOkay() 
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			PlayAbilityStartSfx();
			// Runs after the state change, so the UpdateAnimator call inside it already sees
			// Ability1 and turns the RapidFire bool on.
			StartAbilityCast();
		}

		public void FireProjectile()
		{
			// Each call spawns one projectile; the rate of fire depends entirely on how often this
			// is called while the cast is active.
			SpawnProjectile(this.transform.position + Vector3.up * 2.5f, true);
		}

		private void StartAbilityCast()
		{
			PlayAbilityUsedSfx();
			StartCoroutine(AbilityCasting());
			SetParticleEffects();
			UpdateAnimator();
		}

		private IEnumerator AbilityCasting()
		{
			// The cast length is measured from StartAbilityCast, not from the first projectile.
			yield return new WaitForSeconds(AbilityCastTime);
			EndRapidFire();
		}

		protected virtual void EndRapidFire()
		{
			EndAbility();
		}


		public virtual void SetParticleEffects()
		{
			if (Effects != null)
				{
					foreach (GameObject Effect in Effects)
						{
							GameObject EffectInstance;
							EffectInstance = Instantiate(Effect);	
							// The effect keeps its local placement under the character, then moves
							// by half of AreaOffset.x toward the facing side and by AreaOffset.y
							// minus 1 vertically.
							EffectInstance.transform.SetParent(this.gameObject.GetComponentInParent<Character>().gameObject.transform, false);
							int direction=1;

							if(!this.gameObject.GetComponentInParent<Character>().IsFacingRight)
							{
							   direction=-1;
							} 
							
							// With the default AreaOffset (1, 0), facing left gives a shift of
							// (-0.5, -1, 0).
							EffectInstance.transform.position=(EffectInstance.transform.position)+(new Vector3(((AreaOffset.x/2) * direction), AreaOffset.y-1, 0));
						}
				}
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("RapidFire", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "RapidFire", (_movement.CurrentState == CharacterStates.MovementStates.Ability1), _character._animatorParameters);
		}
        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            // A new instance is created per shot; nothing here returns it to a pool.
            GameObject nextGameObject = Instantiate(RapidFireProjectile);
            if (nextGameObject == null)
            {
                return null;
            }

            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                // A prefab without a PoolableObject stops the spawn after it has been instantiated
                // and before it is activated.
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }

            nextGameObject.transform.position = spawnPosition;

            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
            {
				// Sets the weapon and owner before activation, then sets the direction after
				// activation.
				projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(this.gameObject);
            }

            nextGameObject.gameObject.SetActive(true);

            if (projectile != null)
            {
                // The direction is the transform's right vector, flipped when the character faces
                // left.
                projectile.SetDirection(transform.right * ((_character.IsFacingRight) ? 1 : -1), transform.rotation, _character.IsFacingRight);
            }

            if (triggerObjectActivation)
            {
                if (nextGameObject.GetComponent<PoolableObject>() != null)
                {
                    // The earlier throw guarantees a PoolableObject is present when this line is
                    // reached.
                    nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return nextGameObject;
        }
	}
}
