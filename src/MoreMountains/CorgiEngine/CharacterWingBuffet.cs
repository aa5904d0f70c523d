using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that performs a wing buffet, spawning effects and firing a projectile.
	/// </summary>
	public class CharacterWingBuffet : CharacterAbility 
	{
		public float AbilityCastTime;
		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;
		public float Damage = 50f;

		public GameObject Projectile;

		/// <summary>
		/// Called at input time, checks for conditions and inits the cast sequence
		/// </summary>
		public virtual void WingBuffet()
		{
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			PlayAbilityStartSfx();
		}

		public void ApplyBuffetEffect()
		{
			PlayAbilityUsedSfx();
		    SetParticleEffects();
			// The projectile starts two units above the character's origin, then is shifted one
			// unit forward by SpawnProjectile.
			SpawnProjectile(transform.position + Vector3.up * 2f, true);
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
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Buffet", AnimatorControllerParameterType.Bool);
		}
		/// <summary>
		/// At the end of every cycle, we send our buffet status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Buffet", (_movement.CurrentState == CharacterStates.MovementStates.Ability1),_character._animatorParameters);
		}

		/// <summary>
		/// Spawns a new object and positions/resizes it
		/// </summary>
		/// <returns>The object.</returns>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate a new object and make sure it's not null
			GameObject nextGameObject=Instantiate(Projectile); 			// mandatory checks
			if (nextGameObject==null)	{ return null; }
			// Throws rather than returning null, so a projectile prefab without PoolableObject
			// fails loudly at the first buffet.
			if (nextGameObject.GetComponent<PoolableObject>()==null)
			{
				throw new System.Exception(gameObject.name+" is trying to spawn objects that don't have a PoolableObject component.");
			}
			// we position the object
			nextGameObject.transform.position=spawnPosition + (_character.IsFacingRight ? Vector3.right : Vector3.left);
			// we set its direction
			Projectile projectile=nextGameObject.GetComponent<Projectile>();
			if (projectile != null)
			{
				projectile.SetWeapon(_chsw.CurrentWeapon);
				projectile.SetOwner(this.gameObject);
			}			// we activate the object
			// Weapon and owner are set before activation so that the projectile's enable logic
			// sees them; the direction is set after.
			nextGameObject.gameObject.SetActive(true);
			if (projectile!=null)
			{
				// The sign flips transform.right for left-facing characters, because facing is
				// tracked apart from rotation.
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
			}			// we spawn the trail particles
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
