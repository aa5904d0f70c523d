// Stand-in for the Corgi Engine's CharacterAbility: the base of every ability a Character runs each frame.
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class CharacterAbility : MonoBehaviour
    {
        public AudioClip AbilityStartSfx;
        public AudioClip AbilityInProgressSfx;
        public AudioClip AbilityStopSfx;
        public bool AbilityPermitted = true;
        public bool AbilityInitialized { get; protected set; }

        protected Character _character;
        protected CorgiController _controller;
        protected Animator _animator;
        protected Health _health;
        protected CharacterHorizontalMovement _characterBasicMovement;
        protected MMStateMachine<CharacterStates.MovementStates> _movement;
        protected MMStateMachine<CharacterStates.CharacterConditions> _condition;
        protected InputManager _inputManager;
        protected CharacterHandleStaminaWeapon _chsw;
        protected AudioSource _abilityInProgressSfx;

        public virtual string HelpBoxText() { return ""; }

        protected virtual void Start()
        {
            Initialization();
        }

        /// Fills the references to the character's parts, then lets the ability register its animator parameters.
        protected virtual void Initialization()
        {
            _character = GetComponent<Character>();
            if (_character == null) _character = GetComponentInParent<Character>();
            _character.Initialization();
            _controller = _character.GetComponent<CorgiController>();
            _health = _character.GetComponent<Health>();
            _characterBasicMovement = _character.GetComponent<CharacterHorizontalMovement>();
            _chsw = _character.GetComponent<CharacterHandleStaminaWeapon>();
            _animator = _character._animator;
            _movement = _character.MovementState;
            _condition = _character.ConditionState;
            _inputManager = _character.LinkedInputManager;
            AbilityInitialized = true;
            if (_animator != null) InitializeAnimatorParameters();
        }

        /// Input step: run only for a character driven by an input manager.
        public virtual void EarlyProcessAbility()
        {
            _inputManager = _character.LinkedInputManager;
            if (_inputManager != null) HandleInput();
        }

        protected virtual void HandleInput() { }
        public virtual void ProcessAbility() { }
        public virtual void LateProcessAbility() { }
        public virtual void UpdateAnimator() { }
        public virtual void Flip() { }
        protected virtual void InitializeAnimatorParameters() { }

        /// Ends whatever the ability was doing: back to Idle.
        public virtual void EndAbility()
        {
            _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }

        /// False while dead or in a condition or state that forbids acting (hit, rolling, frozen...).
        protected virtual bool IsOurStateOkay()
        {
            return _condition.CurrentState == CharacterStates.CharacterConditions.Normal
                && _movement.CurrentState != CharacterStates.MovementStates.Hit
                && _movement.CurrentState != CharacterStates.MovementStates.Rolling;
        }

        /// Nudges the object by 0.0001 so that touching triggers fire again.
        protected virtual void Jiggle()
        {
            _jiggleRight = !_jiggleRight;
            transform.position += (_jiggleRight ? Vector3.right : Vector3.left) * 0.0001f;
        }
        private bool _jiggleRight;

        protected virtual void RegisterAnimatorParameter(string parameterName, AnimatorControllerParameterType parameterType)
        {
            if (_animator != null && _animator.HasParameterOfType(parameterName, parameterType) && !_character._animatorParameters.Contains(parameterName))
            {
                _character._animatorParameters.Add(parameterName);
            }
        }

        protected virtual void PlayAbilityStartSfx()
        {
            if (AbilityStartSfx != null) SoundManager.Instance.PlaySound(AbilityStartSfx, transform.position);
        }

        protected virtual void PlayAbilityUsedSfx()
        {
            if (AbilityInProgressSfx != null && _abilityInProgressSfx == null)
                _abilityInProgressSfx = SoundManager.Instance.PlaySound(AbilityInProgressSfx, transform.position, 0f, true);
        }

        protected virtual void StopAbilityUsedSfx()
        {
            if (_abilityInProgressSfx != null) SoundManager.Instance.StopLoopingSound(_abilityInProgressSfx);
            _abilityInProgressSfx = null;
        }

        protected virtual void PlayAbilityStopSfx()
        {
            if (AbilityStopSfx != null) SoundManager.Instance.PlaySound(AbilityStopSfx, transform.position);
        }
    }
}
