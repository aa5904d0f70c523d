/*
 * Enemy AI that, while the first player is within 30 units horizontally and 15 vertically, casts a
 * ray in its facing direction and on a hit starts a shot through CharacterHandleStaminaWeapon,
 * optionally blocking the player's attacks. It runs from a CollectedUpdateManager callback instead
 * of Update. Each tick goes raycast, cooldown check, attack, then countdown, and the two cooldown
 * timers link these steps.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this component to a character and it'll make it shoot automatically if any target gets within its line of sight.
    /// </summary>
    [RequireComponent(typeof(CharacterHandleStaminaWeapon))]
    [RequireComponent(typeof(AIWalkExtended))]
    [AddComponentMenu("Corgi Engine/Character/AI/AI Shoot on Sight Extended")]
    public class AIShootOnSightExtended : MonoBehaviour
    {
        /// <summary>
        /// Any value other than zero makes Start replace attackCooldown with that weapon's
        /// AttackCooldown from GlobalWeaponManager.
        /// </summary>
        public Entity entity;
        public float ShootDistance = 10f;
        public LayerMask TargetLayerMask;
        public Vector2 RaycastOriginOffset = new Vector2(0f, 1f);
        public float attackCooldown = 2f;
        public float BlockCooldown = 5f;
        public bool canBlock;
        public float animSpeed = 1f;

        protected Vector2 _direction;
        protected Character _character;
        protected CharacterHandleStaminaWeapon _characterShoot;
        protected Vector2 _raycastOrigin;
        protected RaycastHit2D _raycast;
        /// <summary>
        /// Seconds until the next shot; at zero or below a shot may start.
        /// </summary>
        public float _attackCooldownLeft;
        protected float _blockCooldownLeft;
        protected CharacterHorizontalMovement _characterHorizontalMovement;
        protected Animator _animator;
        protected int randAttack;
        /// <summary>
        /// AIShootHomingMob fires only while this is true.
        /// </summary>
        public bool SpecialSight;
        protected Transform playerTrans;

        /// <summary>
        /// On Start(), we grab various useful components
        /// </summary>
        protected virtual void Start()
        {
            _character = GetComponent<Character>();
            _characterShoot = GetComponent<CharacterHandleStaminaWeapon>();
            _attackCooldownLeft = 0;
            _characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();
            _animator = GetComponent<Animator>();
            randAttack = -1;

            if (entity != 0) attackCooldown = GlobalWeaponManager.Instance.GetWeapon(entity).AttackCooldown;

            // Only animators that declare a float AnimSpeed get the starting speed;
            // SetAnimationSpeed itself does not check for the parameter.
            if (_animator.HasParameterOfType("AnimSpeed", AnimatorControllerParameterType.Float))
            {
                SetAnimationSpeed(animSpeed);
            }

            // The first player must exist at Start, since its transform is cached for the range
            // test.
            playerTrans = LevelManager.Instance.Players[0].transform;

            CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        private void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }

        /// <summary>
        /// Updates stop while disabled, and start again when enabled after Start has registered them.
        /// </summary>
        private void OnDisable()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }

        private void OnEnable()
        {
            // _character is set only in Start, and Unity runs the first OnEnable before Start.
            // This check therefore skips that first call so Start registers once, while later
            // re-enables register again.
            if (_character != null) CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        public void SetAnimationSpeed(float speed)
        {
            animSpeed = speed;
            _animator.SetFloat("AnimSpeed", animSpeed);
        }

        /// <summary>
        /// On each update, when the player is near, we cast rays to detect targets and attack them
        /// </summary>
        protected virtual void UpdateHandler()
        {
            if (GameManager.Instance.Paused)
                return;
            if (_character == null || _characterShoot == null)
                return;

            // Out of range the tick ends here and both cooldowns freeze. A player exactly 30 units
            // to the side, or 15 above, is already out of range.
            if (Mathf.Abs(playerTrans.position.x - transform.position.x) >= 30 || Mathf.Abs(playerTrans.position.y - transform.position.y) >= 15) return;

            DoRaycasts();
            VerifyCooldown();
            AttackBehaviour();

            // The countdown comes last, so a cooldown of 2 set this tick is already about 1.98
            // after a 0.016 second frame. The block timer counts down only when canBlock is set.
            _attackCooldownLeft -= Time.deltaTime;
            if (canBlock) _blockCooldownLeft -= Time.deltaTime;
        }

        /// <summary>
        /// Raycasts as needed
        /// </summary>
        protected virtual void DoRaycasts()
        {
            _direction = _character.IsFacingRight ? Vector2.right : Vector2.left;
            // The x offset is mirrored with facing. At x 5 with offset (0.5, 1), facing left gives
            // an origin x of 4.5 and facing right gives 5.5.
            _raycastOrigin.x = _character.IsFacingRight ? transform.position.x + RaycastOriginOffset.x : transform.position.x - RaycastOriginOffset.x;
            _raycastOrigin.y = transform.position.y + RaycastOriginOffset.y;
            // The ray reaches ShootDistance and hits only TargetLayerMask layers. Its result later
            // converts to a bool that is true when a collider was hit.
            _raycast = MMDebug.RayCast(_raycastOrigin, _direction, ShootDistance, TargetLayerMask, Color.yellow, true);
        }

        /// <summary>
        /// Checks if we're poised to shoot
        /// </summary>
        protected virtual void VerifyCooldown()
        {
            if (_attackCooldownLeft <= 0)
            {
                _attackCooldownLeft = 0;
                _characterShoot.PoisedToShoot = false;
            }
            if (_blockCooldownLeft <= 0)
            {
                _blockCooldownLeft = 0;
            }

            // While ShootAnimOverride is on and the character stands idle, a running attack
            // cooldown drops to zero so the next hit can shoot at once. ShootSetup turns that flag
            // on.
            if (_animator.GetBool("ShootAnimOverride") == true && _character.MovementState.CurrentState == CharacterStates.MovementStates.Idle && _attackCooldownLeft > 0)
            {
                _attackCooldownLeft = 0;
                _characterShoot.PoisedToShoot = false;
            }
        }

        /// <summary>
        /// Blocks and shoots at the target if needed
        /// </summary>
        protected virtual void AttackBehaviour()
        {
            // Blocking needs a ray hit, this character not in Hit, the first player mid-attack and
            // an elapsed block timer; CharacterBlock is looked up on each block.
            if (canBlock && _raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && LevelManager.Instance.Players[0].MovementState.CurrentState == CharacterStates.MovementStates.Attacking
                && _blockCooldownLeft <= 0)
            {
                GetComponent<CharacterBlock>().AIBlock(1);
                _blockCooldownLeft = BlockCooldown;
            }

            // A block and a shot can both start in the same tick.
            if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
            }
        }

        public virtual void Strike()
        {
            // Zeroing the cooldown lets the next in-range tick shoot as soon as the ray hits.
            _characterShoot.PoisedToShoot = true;
            _attackCooldownLeft = 0;

            randAttack = 9;
        }

        public void ShootSetup()
        {
            _characterShoot.PoisedToShoot = true;
            _animator.SetBool("ShootAnimOverride", true);
        }

        public void ResetAnimationSpeed()
        {
            if (_animator.HasParameterOfType("AnimSpeed", AnimatorControllerParameterType.Float))
            {
                // This writes 1 to the animator only; the animSpeed field keeps its last value.
                _animator.SetFloat("AnimSpeed", 1f);
            }
        }
    }
}
