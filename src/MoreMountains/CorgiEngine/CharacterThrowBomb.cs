using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that throws BombCount bombs, one per frame, between ThrowStart and the end of
	/// the cast.
	/// </summary>
	public class CharacterThrowBomb : CharacterAbility
	{
		// the point the bombs are thrown from
		public GameObject BombPivot;
		public GameObject BombProjectile;
		public float Damage = 50;
        public int BombCount;
        private int _thrownBombs;
        private bool _fireInTheHole;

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
			return "BOSS ABILITY - CharacterThrowBomb";
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// With BombCount 5 this spawns one bomb on each of the next 5 ability frames after
			// ThrowStart, then stops until ThrowStart resets the counter.
			if (_fireInTheHole && _thrownBombs < BombCount)
			{
                if (BombPivot != null)
                {
                    SpawnProjectile(BombPivot.transform.position, true);    
                }
                else
                {
                    SpawnProjectile(transform.position + Vector3.up * 2, true);
                }
				_thrownBombs++;
			}
		}

		/// <summary>
		/// Left empty so player input never triggers this ability; it is started only by calls from
		/// outside.
		/// </summary>
		protected override void HandleInput()
		{
		}

		/// <summary>
		/// Resets the counter so each throw delivers a fresh batch.
		/// </summary>
		public void ThrowStart()
		{
            _fireInTheHole = true;
            _thrownBombs = 0;
		}

		/// <summary>
		/// Unlike the other abilities here, IsOurStateOkay is not checked before the throw.
		/// </summary>
		public virtual void ThrowBomb()
		{
			// if the ability is not permitted
			if (!AbilityPermitted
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
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void ApplyThrowBombEffect()
		{
			PlayAbilityUsedSfx();
			// The cast timer starts with the effect, so bombs still unthrown when AbilityCastTime
			// ends are cut off by EndThrowBomb.
			StartCoroutine(AbilityCasting());
			SetParticleEffects();
		}

		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndThrowBomb();
		}

		protected virtual void EndThrowBomb()
		{
			base.EndAbility();
			// Stops any bombs not yet thrown, even if fewer than BombCount have left.
			_fireInTheHole = false;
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
			RegisterAnimatorParameter ("ThrowBomb", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "ThrowBomb", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);
		}
		
		/// <summary>
		/// Causes the characterAbility to emit a new bomb at the given position
		/// </summary>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate a new object and make sure it's not null
			GameObject nextGameObject = Instantiate(BombProjectile);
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
			ThrownObject thrownObject = nextGameObject.GetComponent<ThrownObject>();
			if (thrownObject != null)
			{
				thrownObject.SetWeapon(_chsw.CurrentWeapon);
				thrownObject.SetOwner(gameObject);
			}
			// we set it active
			nextGameObject.gameObject.SetActive(true);
			// we set its direction
			if (thrownObject != null)
			{
				thrownObject.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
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
