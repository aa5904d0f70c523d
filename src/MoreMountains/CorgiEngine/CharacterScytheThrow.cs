using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that throws a scythe projectile; animation events call ThrowScythe once Throw
	/// has put the character in Ability3.
	/// </summary>
	public class CharacterScytheThrow : CharacterAbility
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;
		public GameObject ScytheProjectile;


		////////BOSS BITS//////////
		public virtual void Throw()
		{
			// Refuses to start while any of Ability1 to Ability3 is active, so two boss abilities
			// cannot overlap on one character.
			if ( (!AbilityPermitted)
				|| (!IsOurStateOkay())
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			
			PlayAbilityStartSfx();
		}
		public void ThrowScythe()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			// The projectile starts three units above the character's pivot rather than at its
			// feet.
			SpawnProjectile(transform.position+(Vector3.up*3), true);
			// Clears the shoot animation override so the throw pose can give way to the next
			// animation.
			_animator.SetBool("ShootAnimOverride", false);
			StartCoroutine(AbilityCasting());
		}

		/// <summary>
		/// Ends the ability AbilityCastTime seconds after the scythe is thrown.
		/// </summary>
		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndThrow();
		}

		/// <summary>
		/// Ends the throw
		/// </summary>
		protected virtual void EndThrow()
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
					// The horizontal term is zero whichever way the character faces, so the effect
					// only drops one unit below its spawn point.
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
			RegisterAnimatorParameter ("KnockbackShot", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			// KnockbackShot is true exactly while the state is Ability3, so the throw animation
			// lasts as long as that state.
			MMAnimator.UpdateAnimatorBool(_animator, "KnockbackShot", _movement.CurrentState == CharacterStates.MovementStates.Ability3, _character._animatorParameters);
		}

		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			/// we instantiate the target projectile
			GameObject nextGameObject = Instantiate(ScytheProjectile);

			// Rejects prefabs without a PoolableObject by throwing, even though the object is
			// created with Instantiate and not drawn from a pool.
			if (nextGameObject == null) { return null; }
			if (nextGameObject.GetComponent<PoolableObject>() == null)
			{
				throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
			}
			nextGameObject.transform.position = spawnPosition;
			Projectile projectile = nextGameObject.GetComponent<Projectile>();
			if (projectile != null)
			{
				// Reads _chsw.CurrentWeapon, so the character needs that weapon handler set up
				// before the first throw.
				projectile.SetWeapon(_chsw.CurrentWeapon);
				projectile.SetOwner(this.gameObject);
			}

			// we activate the object
			nextGameObject.gameObject.SetActive(true);

			// we set its direction
			if (projectile != null)
			{
				// Flips the projectile's direction from transform.right according to facing; for
				// example, facing left turns (1,0,0) into (-1,0,0).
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
