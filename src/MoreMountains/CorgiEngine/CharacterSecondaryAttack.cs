using UnityEngine;
using System.Collections;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this class to a character so it gets the blocking ability. It allows the player to block incoming attacks with a shield
    /// This is just a test example.
    /// </summary>
    [AddComponentMenu("Corgi Engine/Character/Abilities/CharacterBlock")]
    public class CharacterSecondaryAttack : CharacterAbility
    {
		public override string HelpBoxText()
		{
			return "Blocking ability for when you have a shield";
		}

        /// <summary>
        /// On init we initialize our defend state
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();
        }

        /// <summary>
        /// Called at the very start of the ability's cycle, and intended to be overridden, looks for input and calls
        /// methods if conditions are met
        /// </summary>
        public override void ProcessAbility()
        {
            // Release is checked every cycle before input, so a block held last frame ends as soon
            // as the button comes up.
            base.ProcessAbility();
            StopBlocking();
        }

        /// <summary>
        /// Handles triangle button presses, to trigger defend
        /// </summary>
        protected override void HandleInput()
        {
            if (_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                Block();
            }
        }

        /// <summary>
        /// Attempts to trigger a defend state, if it's not already ongoing, or gripping
        /// </summary>
        protected virtual void Block()
        {
            if (!AbilityPermitted
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                || (!_controller.State.IsGrounded)
                || (_movement.CurrentState == CharacterStates.MovementStates.Gripping)
                || (_movement.CurrentState == CharacterStates.MovementStates.Blocking)
                || (!_chsw.CheckStamina(20)))
            {
                return;
            }
            _movement.ChangeState(CharacterStates.MovementStates.Blocking);
            UpdateAnimator();
           

        }

        /// <summary>
        /// Checks if we're still blocking, and resets our state if not
        /// </summary>
        protected virtual void StopBlocking()
        {
            // only the player's block is released through input
            if (_character.CharacterType != Character.CharacterTypes.Player)
            { 
                return;
            }
            if (_movement.CurrentState == CharacterStates.MovementStates.Blocking)
            {
                if ((_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonUp) || !_controller.State.IsGrounded)
                {
                    _movement.RestorePreviousState();
                }
            }
        }

        /// <summary>
        /// adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Blocking", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// At the end of each cycle, we send our animation parameters to the animator
        /// </summary>
        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Blocking", (_movement.CurrentState == CharacterStates.MovementStates.Blocking), _character._animatorParameters);

        }

        /// <summary>
        /// Blocks for the given number of seconds, skipping every permission and state check used
        /// by Block.
        /// </summary>
        public void AIBlock(float time)
        {
            Debug.Log("AI used block");
            _movement.ChangeState(CharacterStates.MovementStates.Blocking);
            StartCoroutine(StopAIBlocking(time));
        }

        private IEnumerator StopAIBlocking(float time)
        {
            yield return new WaitForSeconds(time);
            // Restores whatever state preceded Blocking; if the state changed during the wait this
            // restores the wrong one.
            _movement.RestorePreviousState();
        }

    }
}
