/*
 * Runs a two-phase charge across a platform. SpiderDash enters Ability4 in a windup phase.
 * ApplyDash then gives AIWalkExtended a walk command that reaches the edge marker on the facing
 * side and switches on the damage area. ProcessAbility ends the ability once the walk command is
 * finished and windup is over. While in Ability4 the character jiggles and, when LeavesPuddles is
 * set, drops poison puddles at intervals; the windup flag picks which of the DashWindup and Dash
 * animator bools is true.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	public class CharacterSpiderDash : CharacterAbility
	{
		public bool LeavesPuddles = true;
		public float AbilityCastTime;
		public int Damage = 50;
		public float DashBoost = 6f;

		public List<GameObject> Effects;
		public GameObject SpiderDashAreaDamage;
		public GameObject PoisonPuddle;

		public GameObject EdgeLeft;
		public GameObject EdgeRight;

		private AIWalkExtended _walk;
		private bool windup;

		private float timeToPuddle;

		protected override void Initialization()
		{
			base.Initialization();
			// Requires an AIWalkExtended on the same object, because ProcessAbility and ApplyDash
			// use it without a null check.
			_walk = GetComponent<AIWalkExtended>();
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4)
			{ 
				Jiggle();
				if (LeavesPuddles)
				{
					// Puddles are spawned at the current position, unparented, every 0.5 s of
					// accumulated time. SpiderDash starts the counter at -0.5, so the first puddle
					// comes 1 s into the ability (about 60 frames at 60 fps) and the next ones
					// come every 30 frames.
					timeToPuddle += Time.deltaTime;
					if (timeToPuddle >= 0.5f)
					{
						GameObject summon = Instantiate(PoisonPuddle);
						summon.transform.position = transform.position;
						timeToPuddle = 0;
					}
				}

				// The windup check keeps the ability running before ApplyDash has issued a walk
				// command.
				if (!_walk.HasWalkCommand && !windup)
				{ EndAbility(); }
            }
			
		}

		////////BOSS BITS//////////
		public virtual void SpiderDash()
		{
			if ( (!AbilityPermitted)
					|| (!IsOurStateOkay())
					|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
							|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			PlayAbilityStartSfx();
			windup = true;
			timeToPuddle = -0.5f;
		}
		public void ApplyDash()
		{
			windup = false;
			PlayAbilityStartSfx();
			if(_character.IsFacingRight)
			{ _walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeRight.transform.position.x); }
			else { _walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeLeft.transform.position.x); }
			_walk.HasWalkCommand = true;
			_walk.WalkCommandStartingX = transform.position.x;
			_walk.WalkCommandBoost = DashBoost;
			SpiderDashAreaDamage.SetActive(true);
			SetParticleEffects();
		}

		/// <summary>
		/// Ends the dash and turns the damage area off
		/// </summary>
		public override void EndAbility()
		{
			base.EndAbility();
			// Turning the area off here covers both the end triggered from ProcessAbility and any
			// other caller of EndAbility.
			SpiderDashAreaDamage.SetActive(false);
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
					particle.transform.position += new Vector3(3 * right, 0, 0);
				}
			}
		}

		////////ANIM/////////
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("DashWindup", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Dash", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "DashWindup", _movement.CurrentState == CharacterStates.MovementStates.Ability4 && windup, _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "Dash", _movement.CurrentState == CharacterStates.MovementStates.Ability4 && !windup, _character._animatorParameters);

		}
	}
}
