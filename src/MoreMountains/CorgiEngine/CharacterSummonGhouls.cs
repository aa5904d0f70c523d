using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that teleports the boss to TeleportPoint, spawns one ghoul per spawn point, and
	/// keeps the boss invulnerable until GhoulsLeft reaches zero.
	/// </summary>
	public class CharacterSummonGhouls : CharacterAbility
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public GameObject Ghoul;
		public List<GameObject> SpawnPoints;  
		public GameObject TeleportPoint;
		public int GhoulsLeft;
		public bool HasGhouls;
		private AIShootDeathAngel _shoot;
		private Vector3 _initialPosition;

		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Summon Ghoul";
		}

		protected override void Initialization()
		{
			base.Initialization();
			_health = GetComponent<Health>();
			_shoot = GetComponent<AIShootDeathAngel>();
		}

		// ownership and activation:
		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// Applied every frame while ghouls live, so anything else that clears invulnerability
			// or the cooldown is overwritten on the next frame.
			if (HasGhouls)
			{
				_health.Invulnerable = true;
				_chsw.PoisedToShoot = true;
				// MaxValue keeps the shooting AI's cooldown from ever running out while the ghouls
				// live.
				_shoot._attackCooldownLeft = float.MaxValue;
			}
			// HasGhouls is cleared before the coroutine starts, so the teleport back is started
			// only once per summon.
			if (HasGhouls && GhoulsLeft <= 0)
			{
				HasGhouls = false;
				StartCoroutine(TeleportAfterGhouls());
			}
		}

		
		public virtual void SummonGhouls()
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
			// else we set our movement state to ability4
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void SummonGhoulApplyEffect()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			SummonGhoulsPrefab();

			// The ability ends after AbilityCastTime, independent of how many ghouls are still
			// alive.
			StartCoroutine(AbilityCasting());
		}

		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndSummon();
		}

		protected virtual void EndSummon()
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
				}
			}
		}

		private IEnumerator TeleportAfterGhouls()
		{
			// Waits 1.5 seconds after the last ghoul before the boss becomes vulnerable again and
			// returns to its saved position.
			yield return new WaitForSeconds(1.5f);
			_health.Invulnerable = false;
			_chsw.PoisedToShoot = false;
			_shoot._attackCooldownLeft = 0;
			transform.eulerAngles = new Vector3(0, 0, 0);
			transform.position = _initialPosition;
		}

		/// <summary>
		/// Initializes the animator parameters.
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Summon", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Summon", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);
		}
		
		public virtual void SummonGhoulsPrefab()
		{
			// Saved here so TeleportAfterGhouls can restore it; a second summon before the first
			// ends overwrites it with the teleport point.
			_initialPosition = this.transform.position;
			this.transform.position = TeleportPoint.transform.position;
			this.transform.eulerAngles = new Vector3(0, 90, 0);
			if(!_character.IsFacingRight)
			{
				_character.Flip();
			}

			// The count equals the number of spawn points; each ghoul gets this ability as Owner
			// so it can report back, and GhoulsLeft is expected to be decremented from there.
			GhoulsLeft = 0;
			HasGhouls = true;

			foreach (GameObject point in SpawnPoints)
			{
				GameObject Instantiated = Instantiate(Ghoul);
				Instantiated.transform.position = point.transform.position;
				GhoulsLeft++;
				Instantiated.GetComponent<GhoulHandler>().Owner = this;
			}
		}
	}
}
