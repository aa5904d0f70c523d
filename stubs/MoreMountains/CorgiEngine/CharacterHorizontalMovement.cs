// Stand-in for the Corgi Engine's CharacterHorizontalMovement, with the game's fear and slow debuffs.
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class CharacterHorizontalMovement : CharacterAbility
    {
        public float WalkSpeed = 6f;
        public float MovementSpeed { get; set; }
        /// Speed multiplier of a slow debuff (1 = none, 0 = rooted).
        public float SpeedDebuff = 1f;
        /// While feared the character runs away and cannot act.
        public bool Feared;

        protected float _horizontalMovement;
        protected bool _forceWalk;

        protected override void Initialization()
        {
            base.Initialization();
            MovementSpeed = WalkSpeed;
        }

        protected override void HandleInput()
        {
            _horizontalMovement = _inputManager.PrimaryMovement.x;
        }

        public virtual void SetHorizontalMove(float value) { _horizontalMovement = value; }

        public virtual void ResetHorizontalSpeed() { MovementSpeed = WalkSpeed; }

        /// Walks on in the facing direction, whatever the input, even with the ability not permitted
        /// (the ending scene blocks every ability, then walks the player out).
        public virtual void ForceWalk() { _forceWalk = true; }

        /// Starts a fear: for the duration the character runs in the given direction.
        public virtual void Fear(float duration, float direction)
        {
            Feared = true;
            _fearDirection = Mathf.Sign(direction);
            _fearEnd = Time.time + duration;
        }
        protected float _fearDirection, _fearEnd;

        /// Starts a slow: speed times (1 - amount) for the duration.
        public virtual void Slow(float amount, float duration)
        {
            SpeedDebuff = 1f - amount;
            _slowEnd = Time.time + duration;
        }
        protected float _slowEnd;

        public override void ProcessAbility()
        {
            if (Feared && Time.time >= _fearEnd) Feared = false;
            if (SpeedDebuff != 1f && Time.time >= _slowEnd) SpeedDebuff = 1f;
            if ((!AbilityPermitted && !_forceWalk) || _condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            // Besides Idle and Walking only the ability states steer (enemy dashes move by walk commands there).
            // A roll or a strike stands unless its own force, set after this, moves it; a hit or a block keeps
            // the character's own force (stun, knockback).
            if (_movement.CurrentState == CharacterStates.MovementStates.Rolling || _movement.CurrentState == CharacterStates.MovementStates.Attacking)
            {
                if (_controller != null) _controller.SetHorizontalForce(0f);
                return;
            }
            if (_movement.CurrentState < CharacterStates.MovementStates.Ability1 && _movement.CurrentState != CharacterStates.MovementStates.Idle && _movement.CurrentState != CharacterStates.MovementStates.Walking) return;

            float move = _forceWalk ? (_character.IsFacingRight ? 1f : -1f) : Feared ? _fearDirection : _horizontalMovement;
            if (move > 0.1f && !_character.IsFacingRight) _character.Flip();
            if (move < -0.1f && _character.IsFacingRight) _character.Flip();
            if (_controller != null) _controller.SetHorizontalForce(move * MovementSpeed * SpeedDebuff);

            bool grounded = _controller == null || _controller.State.IsGrounded;
            if (_movement.CurrentState != CharacterStates.MovementStates.Idle && _movement.CurrentState != CharacterStates.MovementStates.Walking) return;
            if (Mathf.Abs(move) > 0.1f && grounded) _movement.ChangeState(CharacterStates.MovementStates.Walking);
            else if (_movement.CurrentState == CharacterStates.MovementStates.Walking) _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Speed", AnimatorControllerParameterType.Float);
            RegisterAnimatorParameter("Walking", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorFloat(_animator, "Speed", Mathf.Abs(_horizontalMovement), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "Walking", _movement.CurrentState == CharacterStates.MovementStates.Walking, _character._animatorParameters);
        }
    }
}
