using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that fires a single projectile whose touch damage is set to Damage.
	/// </summary>
	public class CharacterSwordMobShot : CharacterAbility
	{
		/// the prefab of the projectile the gun will shoot
		public GameObject Projectile;
		public int Damage = 50;

		public float AbilityCastTime;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public GameObject EffectBeforeShot;

		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Knockback Shot (For Skeleton Archer boss)";
		}

		public virtual void SwordShot()
		{
			// if the ability is not permitted
			if (!AbilityPermitted
				// or if we're not in our normal stance
				|| !IsOurStateOkay()
				// or if we're in ability1 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				// or if we're in ability2 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				// or if we're in ability3 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
				// we do nothing and exit
				)
			{
				return;
			}
			// else we set our movement state to ability3
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			// The pre-shot effect is parented to the boss, so it follows the boss while the shot
			// winds up.
			Instantiate(EffectBeforeShot, transform);
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void ApplySwordShot()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			// The shot spawns 2 units above the boss's pivot.
			SpawnProjectile(transform.position + Vector3.up * 2, true);
		}
		

		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject g in Effects)
				{
					GameObject Instantiated = Instantiate(g);
					Instantiated.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

					int direction = 1;
					if (!GetComponentInParent<Character>().IsFacingRight)
						direction = -1;

					// The zero factor cancels the facing sign, so effects always move 1 unit down
					// only.
					Instantiated.transform.position += new Vector3((0 * direction), -1, 0);
				}
			}
		}

		/// <summary>
		/// Initializes the animator parameters.
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("SwordShot", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "SwordShot", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);
		}
		
		/// <summary>
		/// Causes the characterAbility to emit a new projectile at the given position
		/// </summary>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate a new object and make sure it's not null
			GameObject nextGameObject = Instantiate(this.Projectile);
			if (nextGameObject == null)
			{
				return null;
			}
			// we make sure our object has a PoolableObject component, as we're about to use it
			if (nextGameObject.GetComponent<PoolableObject>()==null)
			{
				// The spawn fails loudly when the prefab lacks PoolableObject, because
				// TriggerOnSpawnComplete below depends on it.
				throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
			}
			// we position the object
			nextGameObject.transform.position = spawnPosition;
			Projectile projectile = nextGameObject.GetComponent<Projectile>();
			if (projectile != null)
			{
				projectile.SetWeapon(_chsw.CurrentWeapon);
				projectile.SetOwner(gameObject);
				// A projectile without StaminaWeaponDamageOnTouch throws here.
				projectile.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
			}
			// we set it active
			nextGameObject.gameObject.SetActive(true);
			// we set its direction
			if (projectile != null)
			{
				// The direction is mirrored by facing, so the shot travels toward the side the
				// boss faces.
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
			}
			// we check if we need to trigger our object on spawn methods
			if (triggerObjectActivation && (nextGameObject.GetComponent<PoolableObject>() != null))
			{
				nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
			}
			// we return our object
			return nextGameObject;
		}
	}
}
