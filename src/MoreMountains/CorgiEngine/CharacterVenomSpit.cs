using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that sprays ten venom projectiles with random height and speed.
	/// </summary>
	public class CharacterVenomSpit : CharacterAbility
	{
		public LayerMask TargetLayerMask;
		// the prefab of the projectile the ability will shoot
		public GameObject VenomSpitProjectile;
		public float Damage = 50;

		public float AbilityCastTime;
        public float AbilityCooldown;

        public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Venom Spit (For Snake boss)";
		}

		public virtual void VenomSpit()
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
			// else we set our movement state to ability1
			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void ApplyVenomSpitEffect()
		{
			PlayAbilityUsedSfx();
			// The cast timer and the rain run in parallel; the rain lasts about 0.5 seconds (10 x
			// 0.05) regardless of AbilityCastTime.
			StartCoroutine(AbilityCasting());
			SetParticleEffects();
			StartCoroutine(VenomRain());
		}

        private IEnumerator VenomRain()
        {
            for (int i = 0; i < 10; i++)
            {
                
                yield return new WaitForSeconds(0.05f);
                // Each drop spawns 7.5 units in front of the boss and 0.35 to 0.75 units up;
                // facing is read per drop, so turning mid-rain flips the rest.
                SpawnProjectile(transform.position + Vector3.right * 7.5f * (_character.IsFacingRight ? 1 : -1) + Vector3.up * Random.Range(0.35f, 0.75f) , true);    
            }
        }

        private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndVenomSpit();
		}

		protected virtual void EndVenomSpit()
		{
			base.EndAbility();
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

					Instantiated.transform.position += new Vector3((0 * direction), -1, 0);
				}
			}
		}

		/// <summary>
		/// Initializes the animator parameters.
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("VenomSpit", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "VenomSpit", (_movement.CurrentState == CharacterStates.MovementStates.Ability1), _character._animatorParameters);
		}
		
		/// <summary>
		/// Causes the characterAbility to emit a new projectile at the given position
		/// </summary>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate a new object and make sure it's not null
			GameObject nextGameObject = Instantiate(VenomSpitProjectile);
			if (nextGameObject == null)
			{
				return null;
			}
			// we make sure our object has a PoolableObject component, as we're about to use it
			if (nextGameObject.GetComponent<PoolableObject>()==null)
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
			}
			// we set it active
			nextGameObject.gameObject.SetActive(true);
			// we set its direction
			if (projectile != null)
			{
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
				// The int overload gives a speed from 500 to 1999, set after SetDirection so each
				// drop flies at its own pace.
				projectile.Speed = Random.Range(500, 2000);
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
