/*
 * A stamina-costed roll on the dash button. StartRoll checks the character's state, the stamina
 * (discounted by the roll skill) and the cooldown, then enters Rolling and runs the Roll
 * coroutine. Roll pushes the character in its facing direction each frame until it has covered
 * RollDistance or touches a wall, then returns to Idle and tells the stamina weapon handler that
 * the attack finished. The ForceRoll methods start the same coroutine without the input, stamina
 * or cooldown checks, and a forced roll flips the character at the end unless noFinish was given.
 * RollLadder pushes with half the force for half the distance and costs no stamina.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this class to a character and it'll be able to roll, spending stamina to do so
    /// </summary>
    [AddComponentMenu("Corgi Engine/Character/Abilities/Character Roll")]
    [RequireComponent(typeof(CharacterHandleStaminaWeapon))]
    public class CharacterRoll : CharacterAbility
    {
        [Header("Roll")]
        public float RollDistance = 3f;
        public float RollForce = 40f;
        public float RollCooldown = 1f;
        public float RollCost = 25f;

        /// <summary>
        /// Time.time before which StartRoll refuses a new roll.
        /// </summary>
        protected float _cooldownTimeStamp;
        protected float _startTime;
        protected Vector3 _initialPosition;
        protected float _rollDirection;
        protected float _distanceTraveled;
        protected float _computedRollForce;
        protected bool _shouldKeepRolling = true;

        protected float _stamina;
        /// <summary>
        /// Set by ForceRoll(bool). When true, the roll skips FinishAttack and the flip, and leaves
        /// the weapon handler PoisedToShoot.
        /// </summary>
        protected bool _noFinish;
        /// <summary>
        /// Marks a roll started by a ForceRoll method, so that Roll flips the character when done;
        /// it is reset after each roll.
        /// </summary>
        private bool _forcedRoll = false;


        /// <summary>
        /// Returns the help text displayed in the inspector
        /// </summary>
        public override string HelpBoxText()
		{
			return "This component allows your character to roll and dodge attacks. There should be a Character Handle Stamina Weapon attached to the character as this requires stamina.";
		}
        /// <summary>
        /// On Initialization we initialize our variables
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();
            _stamina = _chsw.CurrentStamina;
        }

        /// <summary>
        /// Every frame, we test for input, and evaluate the roll cooldown
        /// </summary>
        protected override void HandleInput()
        {
           

            if (_inputManager.DashButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                // Rolls only when vertical input is exactly zero, so holding up or down while
                // dashing does nothing.
                if (_inputManager.PrimaryMovement.y == 0f)
                {
                    StartRoll();
                }
            }
        }

        /// <summary>
        /// Initiates a roll if the character is permitted and our state allows it
        /// </summary>
        public virtual void StartRoll()
        {
            // Besides state and stamina, a Feared character or a SpeedDebuff of exactly 0 blocks
            // the roll. The stamina check uses a cost 3% lower per roll skill point: RollCost 25
            // with 5 points needs 25*(1-0.15) = 21.25.
            if (!AbilityPermitted
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                || (_movement.CurrentState == CharacterStates.MovementStates.Crouching)
                || (_movement.CurrentState == CharacterStates.MovementStates.Crawling)
                || (_movement.CurrentState == CharacterStates.MovementStates.Gripping)
                || (_movement.CurrentState == CharacterStates.MovementStates.LadderClimbing)
                || (_movement.CurrentState == CharacterStates.MovementStates.Hit)
                || (!_chsw.CheckStamina(RollCost * (1f-0.03f*GlobalLevelList.Instance.skills["roll"])))
                || _characterBasicMovement.Feared == true
                || _characterBasicMovement.SpeedDebuff == 0f)
            {
                return;
            }

            // Input-driven calls already have y equal to 0, which passes with a positive
            // threshold; the test matters for other callers of this public method.
            if ((_inputManager.PrimaryMovement.y > -_inputManager.Threshold.y)
                && (_cooldownTimeStamp <= Time.time))
            {
                _movement.ChangeState(CharacterStates.MovementStates.Rolling);
                PlayAbilityStartSfx();
                PlayAbilityUsedSfx();
                // The cooldown runs from the start of the roll: with RollCooldown 1 and a roll
                // starting at t=10, the next roll is allowed from t=11.
                _cooldownTimeStamp = Time.time + RollCooldown;
                StartCoroutine(Roll());
            }
        }

        public void ForceRollCooldown()
        {
            // Lets other code impose the cooldown without rolling.
            _cooldownTimeStamp = Time.time + RollCooldown;
        }

        public void ForceRoll()
        {
            _forcedRoll = true;

            StartCoroutine(Roll());
        }
        public void ForceRoll(bool noFinish)
        {
            _forcedRoll = true;
            _noFinish = noFinish;
            StartCoroutine(Roll());
        }
        public void ForceRollLadder()
        {
            _forcedRoll = true;
            StartCoroutine(RollLadder());
        }

        /// <summary>
        /// rolls the character instantly
        /// </summary>
        /// <returns>The roll.</returns>
        protected virtual IEnumerator Roll()
        {
            

            _controller.GravityActive(true);
            // Forced rolls skip StartRoll, so this is the only gate they pass through.
            if (!AbilityPermitted
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                yield break;
            }

            

            // The full RollCost is charged here whatever discount StartRoll's check applied, and
            // it is charged for forced rolls too.
            _chsw.CurrentStamina -= RollCost;

            _startTime = Time.time;



            _initialPosition = transform.position;
            _distanceTraveled = 0;
            _shouldKeepRolling = true;
            // The direction is fixed at the start, so turning mid-roll does not change it.
            _rollDirection = (_character.IsFacingRight) ? 1f : -1f;

            _computedRollForce = RollForce * _rollDirection;
            while ((_distanceTraveled < RollDistance) && (_shouldKeepRolling))
            {
                // The distance is measured in a straight line from the start, so vertical movement
                // such as falling also counts toward RollDistance.
                _distanceTraveled = Vector3.Distance(_initialPosition, transform.position);
                // Rolling is set again every frame, so a forced roll enters the state and stays in
                // it for the whole loop.
                _movement.ChangeState(CharacterStates.MovementStates.Rolling);

                // Touching a wall on either side ends the loop after this frame's push.
                if(_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight)
                {
                    _shouldKeepRolling = false;
                }

                // even if _shouldKeepRolling is false and we exit this iteration, below we restore gravity, so we're not stuck in the air
                _controller.GravityActive(true);
                // Pushes at RollForce in the roll direction, for example -40 with the defaults
                // when facing left.
                _controller.SetHorizontalForce(_computedRollForce);
                yield return null;
            }

            _controller.GravityActive(true);
            

            StopAbilityUsedSfx();
            PlayAbilityStopSfx();

            // Only a roll that is still Rolling returns to Idle and calls FinishAttack; a state
            // set by other code during the roll is kept.
            if (_movement.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
                if (!_noFinish)
                {
                    _chsw.FinishAttack();
                }
            }
            // A forced roll turns the character around at the end unless _noFinish is set.
            if(_forcedRoll && !_noFinish)
            {
                _character.Flip();
            }
            _forcedRoll = false;

            // _noFinish applies to one roll only; it is cleared here after the handler is left
            // poised to shoot.
            if(_noFinish)
            {
                _chsw.PoisedToShoot = true;
                _noFinish = false;
            }
          


        }
        /// <summary>
        /// A version of Roll that makes no gravity calls before or during the loop and charges no
        /// stamina.
        /// </summary>
        protected virtual IEnumerator RollLadder()
        {
            if (!AbilityPermitted
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                yield break;
            }



            _startTime = Time.time;



            _initialPosition = transform.position;
            _distanceTraveled = 0;
            _shouldKeepRolling = true;
            _rollDirection = (_character.IsFacingRight) ? 1f : -1f;

            // With the defaults, this pushes at 20 for up to 1.5 units.
            _computedRollForce = (RollForce/2) * _rollDirection;
            while ((_distanceTraveled < RollDistance/2) && (_shouldKeepRolling))
            {
                _distanceTraveled = Vector3.Distance(_initialPosition, transform.position);
                _movement.ChangeState(CharacterStates.MovementStates.Rolling);

                if (_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight)
                {
                    _shouldKeepRolling = false;
                }

                _controller.SetHorizontalForce(_computedRollForce);
                yield return null;
            }

            _controller.GravityActive(true);

            StopAbilityUsedSfx();
            PlayAbilityStopSfx();

            if (_movement.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
                if(!_noFinish)
                {
                    _chsw.FinishAttack();
                }
            }
            // Unlike Roll, RollLadder never flips the character and leaves _noFinish as it found
            // it.
            if (_forcedRoll)
            {
                _forcedRoll = false;
            }



        }
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Rolling", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// At the end of every cycle, we update the rolling state
        /// </summary>
        public override void UpdateAnimator()
        {
            // The bool follows the Rolling movement state, whether the roll came from input or
            // from a ForceRoll call.
            MMAnimator.UpdateAnimatorBool(_animator, "Rolling", (_movement.CurrentState == CharacterStates.MovementStates.Rolling), _character._animatorParameters);
        }
    }
}
