using UnityEngine;
using System.Collections;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Add this ability to a character and it'll be able to block
	/// </summary>
	[AddComponentMenu("Corgi Engine/Character/Abilities/CharacterBlock")]
	public class CharacterBlock : CharacterAbility 
	{
		/// the prefab for the block effect
		public GameObject BlockEffect;
        /// <summary>
        /// The same amount is checked when a block starts and again every frame while blocking, so
        /// stamina falling below it ends the block.
        /// </summary>
        public float BlockCost = 30;
		/// <summary>
		/// Returns the help box text for this ability
		/// </summary>
		/// <returns>The help box text.</returns>
		public override string HelpBoxText()
		{
			return "Blocking ability for when you have a shield";
		}

		/// <summary>
		/// Initialization
		/// </summary>
		protected override void Initialization()
		{
			base.Initialization();
		}

		/// <summary>
		/// Every frame, stops the ability sound when not blocking and checks whether blocking should stop.
		/// </summary>
		public override void ProcessAbility()
		{
			base.ProcessAbility();
			if (_movement.CurrentState != CharacterStates.MovementStates.Blocking && _abilityInProgressSfx != null)
			{
				StopAbilityUsedSfx();
			}
			// This runs every frame, so the end conditions are checked independently of
			// HandleInput. Only players pass its first check.
			StopBlocking();
		}

		/// <summary>
		/// Called every frame, looks for inputs, blocks if needed
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonPressed)
			{
				Block();
			}
		}

		/// <summary>
		/// Causes the character to block.
		/// </summary>
		protected virtual void Block()
		{

			// The attack is finished before the permission and state checks below. This means an
			// attack can be cut short even when the block is then refused.
			if ((_movement.CurrentState == CharacterStates.MovementStates.Attacking) && _chsw.CheckStamina(BlockCost))
			{
				_chsw.FinishAttack();
				StopAbilityUsedSfx();
			}
			
			// if the ability is permitted, our state allows it and we have enough stamina, we block
			if (!AbilityPermitted || !IsOurStateOkay() || !_chsw.CheckStamina(BlockCost))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Blocking);
			
            if(BlockEffect != null)
            {BlockEffect.SetActive(true);}

			PlayAbilityUsedSfx();
            // we update the animator
            UpdateAnimator ();
		}

        /// <summary>
        /// Stops the blocking state when the button is released, the character leaves the ground, runs out of stamina or is feared.
        /// </summary>
        protected virtual void StopBlocking()
		{
			if (_character.CharacterType != Character.CharacterTypes.Player)
			{
				return;
			}

			if (_movement.CurrentState == CharacterStates.MovementStates.Blocking)
			{
                // Releasing the input, leaving the ground, stamina below BlockCost or being feared
                // each end the block on the same frame.
                if (_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonUp || !_controller.State.IsGrounded || ! _chsw.CheckStamina(BlockCost) || _characterBasicMovement.Feared)
                {
                        //enemy attacks interrupt player state
                        if(_movement.CurrentState != CharacterStates.MovementStates.Hit)
                        {_movement.ChangeState(CharacterStates.MovementStates.Idle);}
                }

			}
			// This also runs after the state change above, so the effect turns off on the frame
			// the block ends.
			if (_movement.CurrentState != CharacterStates.MovementStates.Blocking)
			{
                if (BlockEffect != null)
                {BlockEffect.SetActive(false);
                StopAbilityUsedSfx();}
			}
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Blocking", AnimatorControllerParameterType.Bool);
		}		

		/// <summary>
		/// At the end of the ability cycle, we send our blocking state to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator,"Blocking", (_movement.CurrentState == CharacterStates.MovementStates.Blocking), _character._animatorParameters);
		}

		/// <summary>
		/// This skips the input, permission and stamina checks. Because StopBlocking returns early
		/// for non-players, this timer is the only thing shown that ends an AI block.
		/// </summary>
		public void AIBlock(float time){
            _movement.ChangeState(CharacterStates.MovementStates.Blocking);
            StopCoroutine("StopAIBlocking");
            StartCoroutine("StopAIBlocking", time);
		}
        private IEnumerator StopAIBlocking(float time)
        {
            yield return new WaitForSeconds(time);
            // A new block restarts this timer; a state entered while the block was running is kept.
            if (_movement.CurrentState == CharacterStates.MovementStates.Blocking)
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }
	}
}
