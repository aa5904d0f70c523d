// Stand-in for the Corgi Engine's Character: type, player id, facing, state machines, runs its abilities each frame.
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class Character : MonoBehaviour
    {
        public enum CharacterTypes { Player, AI }
        public enum FacingDirections { Left, Right }

        public CharacterTypes CharacterType = CharacterTypes.AI;
        public string PlayerID = "";
        public FacingDirections InitialFacingDirection = FacingDirections.Right;
        public Animator CharacterAnimator;
        public GameObject CharacterModel;

        public MMStateMachine<CharacterStates.MovementStates> MovementState;
        public MMStateMachine<CharacterStates.CharacterConditions> ConditionState;
        public bool IsFacingRight { get; set; }
        public InputManager LinkedInputManager { get; protected set; }
        public Animator _animator { get; protected set; }
        public List<string> _animatorParameters { get; set; }

        protected CharacterAbility[] _abilities;
        protected bool _initialized;

        protected virtual void Awake()
        {
            Initialization();
        }

        public virtual void Initialization()
        {
            if (_initialized) return;
            _initialized = true;
            MovementState = new MMStateMachine<CharacterStates.MovementStates>();
            ConditionState = new MMStateMachine<CharacterStates.CharacterConditions>();
            MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            _animatorParameters = new List<string>();
            _animator = CharacterAnimator != null ? CharacterAnimator : GetComponent<Animator>();
            if (_animator == null) _animator = GetComponentInChildren<Animator>();
            IsFacingRight = InitialFacingDirection == FacingDirections.Right;
            SetInputManager();
        }

        /// The player reads the scene's input manager; AI characters have none.
        public virtual void SetInputManager()
        {
            // This stub takes the first InputManager in the scene, whatever its PlayerID, while
            // Corgi's Character picks the one whose PlayerID matches its own.
            LinkedInputManager = CharacterType == CharacterTypes.Player ? FindObjectOfType<InputManager>() : null;
        }

        protected virtual void Update()
        {
            // This stub looks the abilities up again every frame, while Corgi's Character caches
            // them once at initialization.
            _abilities = GetComponents<CharacterAbility>();
            if (LinkedInputManager == null && CharacterType == CharacterTypes.Player) SetInputManager();
            if (LinkedInputManager != null)
                foreach (var a in _abilities) if (a.enabled && a.AbilityInitialized) a.EarlyProcessAbility();
            foreach (var a in _abilities) if (a.enabled && a.AbilityInitialized) a.ProcessAbility();
            foreach (var a in _abilities) if (a.enabled && a.AbilityInitialized) a.LateProcessAbility();
            // Corgi's Character also writes its own animator parameters, such as grounded and
            // speed, but this stub leaves the animator to the abilities alone.
            if (_animator != null)
                foreach (var a in _abilities) if (a.enabled && a.AbilityInitialized) a.UpdateAnimator();
        }

        /// Turns the character around, mirrors its model and lets every ability follow.
        public virtual void Flip()
        {
            IsFacingRight = !IsFacingRight;
            if (CharacterModel != null)
            {
                Vector3 s = CharacterModel.transform.localScale;
                CharacterModel.transform.localScale = new Vector3(-s.x, s.y, s.z);
            }
            else if (GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<SpriteRenderer>().flipX = !IsFacingRight;
            }
            foreach (var a in GetComponents<CharacterAbility>()) a.Flip();
        }

        /// Stops the character where it is until UnFreeze.
        public virtual void Freeze()
        {
            CorgiController controller = GetComponent<CorgiController>();
            if (controller != null)
            {
                controller.SetForce(Vector2.zero);
                controller.GravityActive(false);
            }
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Frozen);
        }

        public virtual void UnFreeze()
        {
            CorgiController controller = GetComponent<CorgiController>();
            if (controller != null) controller.GravityActive(true);
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
        }
    }
}
