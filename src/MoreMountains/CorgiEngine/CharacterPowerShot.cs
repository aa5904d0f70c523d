/*
 * Fires a single projectile for a boss-style power shot. PowerShot enters Ability1 and plays the
 * start sound. ApplyPowerShotEffect then spawns the effect prefabs beside the character and
 * launches one projectile 2.5 units above it through SpawnProjectile. EndPowerShot releases the
 * state. SpawnProjectile gives the projectile the current weapon and this object as owner,
 * activates it, aims it along the facing direction and fires its pool spawn callback.
 */
using UnityEngine;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to perform Power Shot attacks 
	/// </summary>
	public class CharacterPowerShot : CharacterAbility 
	{ 
		public enum EffectAreaShapes { Rectangle, Circle }

		public float Damage = 50;
		public Vector2 AreaSize = new Vector2 (1,1);
		public Vector2 AreaOffset = new Vector2 (1,0);
		public float AbilityCastTime;

		public List<GameObject> Effects;

		public List<GameObject> EffectsOnEnemy;

		public LayerMask TargetLayerMask;
        public GameObject PowerShotProjectile;


		public override string HelpBoxText() { return "BOSS ABILITY - Power Shot (For Skeleton Archer boss)"; }
        

		public virtual void PowerShot()
		{
			// Rejected while in Ability1, Ability2 or Ability3, so a shot cannot restart itself or
			// cut into those abilities.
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
		}

		public void ApplyPowerShotEffect()
		{
			PlayAbilityUsedSfx();
            SetParticleEffects();
			
			// The spawn point is 2.5 units above the character's pivot in world space.
			SpawnProjectile(this.transform.position + Vector3.up * 2.5f, true);

		}

		protected virtual void EndPowerShot()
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
							EffectInstance.transform.SetParent(this.gameObject.GetComponentInParent<Character>().gameObject.transform, false);
							int direction=1;

							if(!this.gameObject.GetComponentInParent<Character>().IsFacingRight)
							{
							   direction=-1;
							} 
							
							// With the default AreaOffset (1, 0), the effect moves by (0.5, -1, 0)
							// when facing right and (-0.5, -1, 0) when facing left.
							EffectInstance.transform.position=(EffectInstance.transform.position) + new Vector3(((AreaOffset.x/2) * direction), AreaOffset.y-1, 0);
						}
				}
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("PowerShot", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "PowerShot", (_movement.CurrentState == CharacterStates.MovementStates.Ability1), _character._animatorParameters);
		}
        public virtual GameObject SpawnProjectile( Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            // A new instance is created on every call rather than taken from a pool.
            GameObject nextGameObject = Instantiate(PowerShotProjectile);
            if (nextGameObject == null)
            {
                return null;
            }

            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                // A prefab without a PoolableObject stops the spawn here, after it has been
                // instantiated and before it is positioned or activated.
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }

            nextGameObject.transform.position = spawnPosition;

            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
            {
				// The weapon and owner are assigned before SetActive, and the direction is set
				// after it.
				projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(this.gameObject);
            }

            nextGameObject.gameObject.SetActive(true);

            if (projectile != null)
            {
                // The direction is the transform's right vector, negated when the character faces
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
