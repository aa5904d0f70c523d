using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that burrows and unburrows the worm, toggling its shooting.
	/// </summary>
	public class CharacterWormActivate : CharacterAbility 
	{
		public float AbilityCastTime;
		public List<GameObject> Effects;
		public AIShootKillerWorms _shoot;
		
		private bool unburrowing = false;

		protected override void Start() 
		{
			base.Start();
			_shoot = GetComponent<AIShootKillerWorms>();
		}
		/// <summary>
		/// Called at input time, checks for conditions and inits the cast sequence
		/// </summary>
		public virtual void Burrow()
		{
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}
			// The same Ability3 state serves both directions; this flag selects whether the Burrow
			// or the Unburrow animator bool is raised.
			unburrowing = false;
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			PlayAbilityStartSfx();
		}
		public virtual void Unburrow()
		{
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}
			unburrowing = true;
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			PlayAbilityStartSfx();
		}

		/// <summary>
		/// Burrowing stops the worm's shooting AI and clears the "Active" bool; ApplyUnburrow
		/// restores both.
		/// </summary>
		public void ApplyBurrow()
		{
			_shoot.IsActive = false;
			_animator.SetBool("Active", false);
		}
		public void ApplyUnburrow()
		{
			_shoot.IsActive = true;
			_animator.SetBool("Active", true);
		}
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Burrow", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Unburrow", AnimatorControllerParameterType.Bool);

		}
		/// <summary>
		/// At the end of every cycle, we send our burrow status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			// Both bools are false outside Ability3, so neither animation replays once the state
			// ends.
			MMAnimator.UpdateAnimatorBool(_animator, "Burrow", (_movement.CurrentState == CharacterStates.MovementStates.Ability3) && !unburrowing,_character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "Unburrow", (_movement.CurrentState == CharacterStates.MovementStates.Ability3) && unburrowing,_character._animatorParameters);
		}

	}
}
