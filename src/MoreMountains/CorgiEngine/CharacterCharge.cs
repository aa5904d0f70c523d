using MoreMountains.Tools;
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Boss charge: StartCharge shows a warmup, ApplyChargeEffect starts the dash, and the dash
    /// ends in a strike unless noStrike was passed.
    /// </summary>
    [RequireComponent(typeof(CharacterHandleStaminaWeapon))]
    public class CharacterCharge : CharacterAbility
    {
        [Header("Charge")]
        public float ChargeDistance = 6f;

        public float ChargeForce = 40f;

        protected CharacterHorizontalMovement _characterHorizontalMovement;
        
        protected bool _shouldKeepCharging = true;

        protected float _startTime;

        protected Vector3 _initialPosition;

        public float AbilityCooldown = 1f;

        protected float _rollDirection;

        protected float _distanceTraveled;

        protected float _computedRollForce;

        protected Character _player;

        private bool _chargeWarmup;

        private bool _noStrike;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Charge");
        }
        
        /// <summary>
        /// On Initialization, gets an handle to the CharacterHorizontalMovement component
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();
            _characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();
            // Caches the first player at initialization; the charge distance checks always measure
            // against this character.
            _player = LevelManager.Instance.Players[0].GetComponent<Character>();
        }

        /// <summary>
        /// Called every frame, checks if the ability's button was pressed and starts the ability
        /// </summary>
        protected override void HandleInput()
        {
            if (_inputManager.DashButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                StartCharge(false);   
            }
        }
        
        public override void ProcessAbility()
        {
            base.ProcessAbility();
            if (_movement.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                // Zeroes vertical force every frame while Rolling so the charge stays level.
                _controller.SetVerticalForce(0f);
            }
        }

        /// <summary>
        /// Starts the charge
        /// </summary>
        public virtual void StartCharge(bool noStrike = false)
        {
                _chsw.PoisedToShoot = true;
                PlayAbilityStartSfx();
                // _noStrike carries the flag from StartCharge to the end of the coroutine, which decides
                // whether to strike.
                _noStrike = noStrike;
                ChargeWarmup();
        }
        
        protected void ChargeWarmup()
        {
            _chargeWarmup = true;
        }
        
        public void ApplyChargeEffect()
        {
            PlayAbilityUsedSfx();
            _chargeWarmup = false;
            _movement.ChangeState(CharacterStates.MovementStates.Rolling);
            StartCoroutine(Charge());
        }

        protected virtual IEnumerator Charge()
        {
            Camera.main.GetComponent<CameraShake>().Shake(0.15f, 0.15f);

            // The camera shakes even when the charge is then refused here; a refused charge leaves
            // the Rolling state and the poised flag.
            if (!AbilityPermitted || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
                _chsw.PoisedToShoot = false;
                yield break;
            }

            _startTime = Time.time;
            _initialPosition = this.transform.position;
            _distanceTraveled = 0f;
            _shouldKeepCharging = true;
            _rollDirection = _character.IsFacingRight ? 1f : -1f;
            _computedRollForce = ChargeForce * _rollDirection;

            // Stops after ChargeDistance, on a wall hit, or once within the AIShootOnSightExtended
            // ShootDistance of the player; that component must be present.
            while ((_distanceTraveled < ChargeDistance) && _shouldKeepCharging && Mathf.Abs(transform.position.x - _player.transform.position.x) > GetComponent<AIShootOnSightExtended>().ShootDistance)
            {
                // Distance is measured from the start in all axes, so with ChargeDistance 6 the
                // dash ends after 6 units moved.
                _distanceTraveled = Vector3.Distance(_initialPosition, transform.position);
                _movement.ChangeState(CharacterStates.MovementStates.Rolling);

                if ((_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight) || Mathf.Abs(transform.position.x - _player.transform.position.x) <= GetComponent<AIShootOnSightExtended>().ShootDistance)
                {
                    _shouldKeepCharging = false;
                    _computedRollForce = 0f;
                }

                // Force is reapplied every frame because the controller would otherwise decelerate
                // the boss.
                _controller.SetVerticalForce(0f);
                _controller.SetHorizontalForce(_computedRollForce);

                yield return null;
            }

            _controller.GravityActive(true);

            StopAbilityUsedSfx();
            PlayAbilityStopSfx();

            if (_movement.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
            }

            _controller.SetHorizontalForce(0f);
            // On a striking charge PoisedToShoot is cleared here; on a no-strike charge _noStrike is
            // only reset and PoisedToShoot stays as StartCharge left it.
            if (!_noStrike)
            {
                GetComponent<AIShootOnSightExtended>().Strike();
                _chsw.PoisedToShoot = false;
            }
            else
            {
                _noStrike = false;
            }
        } 

        #region Animations

        /// <summary>
        /// Adds the charge warmup and charge animator parameters to the list of parameters to cache.
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("ChargeWarmup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("Charge", AnimatorControllerParameterType.Bool);
        }
        
        /// <summary>
        /// At the end of the ability cycle, we send our current charge warmup and charge status to the animator
        /// </summary>
        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "ChargeWarmup", (_chargeWarmup), _character._animatorParameters);
            // Charge plays only after warmup ends and while Rolling, so the two parameters are
            // never true together.
            MMAnimator.UpdateAnimatorBool(_animator, "Charge", ((!_chargeWarmup) && (_movement.CurrentState == CharacterStates.MovementStates.Rolling)), _character._animatorParameters);
        }
        #endregion
    }
}
