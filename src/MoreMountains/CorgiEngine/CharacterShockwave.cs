using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ground shockwave: Shockwave enters Ability1, and ApplyShockwaveEffect, an animation
	/// event, spawns the projectile and shakes the camera.
	/// </summary>
	public class CharacterShockwave : CharacterAbility
	{
		public float AbilityCastTime;
		public float Damage = 50;
		

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public GameObject ShockwaveProjectile;

		public override string HelpBoxText()
		{
			return "BOSS ABILITY - Shockwave";
		}

		////////BOSS BITS//////////
		public virtual void Shockwave()
		{
			if ( (!AbilityPermitted)
				|| (!IsOurStateOkay())
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			// Uses Ability1, the state also used by the armor, swing and burrow, so these cannot
			// run together on one character.
			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			
			PlayAbilityStartSfx();
		}
		public void ApplyShockwaveEffect()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			// Spawns at the character's pivot with no offset; direction comes from facing inside
			// SpawnProjectile.
			SpawnProjectile(transform.position);
			// Needs a CameraShake component on the main camera, otherwise the call throws.
			Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.2f);
		}

		/// <summary>
		/// Ends the shockwave
		/// </summary>
		public override void EndAbility()
		{
			base.EndAbility();
		}

		/// <summary>
		/// Spawns the particle effects on the character
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject effect in Effects)
				{
					GameObject particle = Instantiate(effect);
					particle.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);

					int right = 1;
					if (!this.GetComponentInParent<Character>().IsFacingRight)
					{
						right = -1;
					}
					// The x term is always zero, so facing changes nothing here; particles are
					// moved down one unit.
					particle.transform.position += new Vector3(0 * right, -1f, 0);
				}
			}
		}

		////////ANIM/////////
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Shockwave", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Shockwave", _movement.CurrentState == CharacterStates.MovementStates.Ability1, _character._animatorParameters);

		}

		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			/// we instantiate the target projectile
			GameObject nextGameObject = Instantiate(ShockwaveProjectile); 

			// A rejected or missing prefab returns null; callers ignore the result.
			if (nextGameObject == null) { return null; }
			// Throws instead of spawning when the prefab lacks PoolableObject, so every shockwave
			// prefab must carry that component.
			if (nextGameObject.GetComponent<PoolableObject>() == null)
			{
				throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
			}
			nextGameObject.transform.position = spawnPosition;
			Projectile projectile = nextGameObject.GetComponent<Projectile>();
			if (projectile != null)
			{
				projectile.SetWeapon(_chsw.CurrentWeapon);
				projectile.SetOwner(this.gameObject);
			}

			// we activate the object
			nextGameObject.gameObject.SetActive(true);

			// we set its direction
			if (projectile != null)
			{
				// The projectile is activated before its direction is set, which means its enable
				// handlers see the previous direction.
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
			}
			// we trigger its spawn only if needed
			if (triggerObjectActivation && (nextGameObject.GetComponent<PoolableObject>() != null))
			{
				nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
			}
			return nextGameObject;
		}
	}
}
