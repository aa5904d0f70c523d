/*
 * Drives a charge that runs back and forth between two edge markers until it is put to sleep or
 * ended. Rampage enters Ability4 in a warmup phase. FinishRampageWarmup sends the first leg toward
 * EdgeLeft, enables the area damage and the lullaby. ProcessAbility issues each next leg whenever
 * the walk command finishes. PutToSleep and FinishPreSleep move through the pre-sleep and sleep
 * phases, which halt new legs. EndRampage releases the state. The goingLeft, rampageWarmup,
 * preSleep and sleeping flags are shared by these methods and by the animator bools.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to charge back and forth between two edges
	/// </summary>
	public class CharacterRampage : CharacterAbility 
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;

		public GameObject RampageAreaDamage;

		public GameObject EdgeLeft;
		public GameObject EdgeRight;

		/// <summary>
		/// Given this ability in FinishRampageWarmup, disabled in PutToSleep and told in EndRampage
		/// that the rampage is over.
		/// </summary>
		public CerberusLullaby Lullaby;

		private AIWalkExtended _walk;
		/// <summary>
		/// Records the direction of the leg last issued, so the next leg goes the other way.
		/// </summary>
		private bool goingLeft;
		public bool sleeping = false;
		public bool preSleep = false;
		private bool rampageWarmup = false;

		/// <summary>
		/// On Start(), we initialize our various components
		/// </summary>
		protected override void Initialization()
        {
                base.Initialization();
				// Needs an AIWalkExtended on the same object; every leg is issued through its walk
				// command.
				_walk = GetComponent<AIWalkExtended>();
        }

        public override void ProcessAbility()
        {
			base.ProcessAbility();

			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4)
			{
				Jiggle();
				// A new leg starts only once the previous walk command has cleared and no warmup
				// or sleep phase is active.
				if (!_walk.HasWalkCommand && !sleeping && !preSleep && !rampageWarmup)
				{
					if (goingLeft)
					{
						// The leg length is the horizontal gap to the target edge: at x 2 with
						// EdgeRight at 12, the walk command covers 10 units.
						_walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeRight.transform.position.x);
						if (!_character.IsFacingRight)
						{
							// The character is turned to face the edge before the walk starts,
							// since the leg runs along the facing direction.
							_character.Flip();
						}
						_walk.HasWalkCommand = true;
						_walk.WalkCommandStartingX = transform.position.x;
						goingLeft = false;
					}
					else
					{
						_walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeLeft.transform.position.x);
						if (_character.IsFacingRight)
						{
							_character.Flip();
						}
						_walk.HasWalkCommand = true;
						_walk.WalkCommandStartingX = transform.position.x;
						goingLeft = true;
					}
				}
			}
        }


		public virtual void Rampage()
        {
			if (!AbilityPermitted 
				|| !IsOurStateOkay() 
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability4))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			// Blocks legs in ProcessAbility until FinishRampageWarmup clears it.
			rampageWarmup = true;

			PlayAbilityStartSfx();
		}

		public void FinishRampageWarmup()
		{
			_walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeLeft.transform.position.x);
			if (_character.IsFacingRight)
			{
				_character.Flip();
			}
			_walk.HasWalkCommand = true;
			_walk.WalkCommandStartingX = transform.position.x;
			goingLeft = true;
			// The speed boost is set once here and applies to every later leg.
			_walk.WalkCommandBoost = 6f;
			RampageAreaDamage.SetActive(true);
			Lullaby.EnableLullaby(this);
			// Clearing all three flags here lets the first ProcessAbility after warmup issue legs.
			sleeping = false;
			preSleep = false;
			rampageWarmup = false;
			ApplyRampage();
		}

		public void ApplyRampage()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
		}

		/// <summary>
		/// Waits AbilityCastTime seconds, then ends the rampage.
		/// </summary>
		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndRampage();
		}

		public void PutToSleep()
		{
			preSleep = true;
			// Stops movement and cancels the current leg so the character halts in place for the
			// sleep phases.
			_characterBasicMovement.SetHorizontalMove(0f);
			_walk.HasWalkCommand = false;
			Lullaby.DisableLullaby();
			RampageAreaDamage.SetActive(false);
		}

		public void FinishPreSleep()
		{
			sleeping = true;
			preSleep = false;
		}

		public void EndRampage()
		{
			EndAbility();
			Lullaby.FinishRampage();
			// Only sleeping is cleared here; preSleep and rampageWarmup keep their values until
			// FinishPreSleep or FinishRampageWarmup runs.
			sleeping = false;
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
							
					EffectInstance.transform.position=(EffectInstance.transform.position)+(new Vector3(3*direction,0,0));
				}
			}
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Rampage", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("RampageWarmup", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("PreSleep", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Sleep", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			// Rampage is true only in Ability4 with none of the three phase flags set; each of the
			// other bools mirrors its own flag while in Ability4.
			MMAnimator.UpdateAnimatorBool(_animator, "Rampage", (_movement.CurrentState == CharacterStates.MovementStates.Ability4 && !sleeping && !preSleep && !rampageWarmup), _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "RampageWarmup", (_movement.CurrentState == CharacterStates.MovementStates.Ability4 && rampageWarmup), _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "Sleep", (_movement.CurrentState == CharacterStates.MovementStates.Ability4 && sleeping), _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "PreSleep", (_movement.CurrentState == CharacterStates.MovementStates.Ability4 && preSleep), _character._animatorParameters);
		}
	}
}
