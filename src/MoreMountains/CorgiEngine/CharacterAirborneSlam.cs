/*
 * Implements a rise and slam attack. Airborne enters Ability2, picks a landing point near the
 * first player and shows a warning decal there. ProcessAbility then lifts the character with
 * gravity off until it has risen Height units and sets slam. Slam moves the character to the
 * landing point, spawns effects and enables the damage circle. EndAirborne restores gravity, ends
 * the ability and disables the circle.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class CharacterAirborneSlam : CharacterAbility
    {
        public float AbilityCastTime;
        public float Height;
        /// <summary>
        /// Distance risen so far in the current rise, counting up from 0 toward Height.
        /// </summary>
        float _heightLeft;
        public GameObject Particles;
        /// <summary>
        /// Becomes true once the rise is complete. It stops further rising and drives the Slam
        /// animator bool until EndAirborne clears it.
        /// </summary>
        bool slam;
        public GameObject TeleportEffect;
        public GameObject ExplosionEffect;
        public Vector2 teleportPoint;
        float _initialY;
        public CircleCollider2D StrikeArea;
        public int Damage = 250;
        public GameObject WarningDecal;
       

        protected override void Initialization()
        {
            base.Initialization();
            InitializeDamageArea();
            DisableDamageArea();
        }

        /// <summary> 
        /// Every frame, while airborne, rises until the target height is reached, then flags the slam
        /// </summary>
        public override void ProcessAbility()
        {
            base.ProcessAbility();

            // Rises 3 units per second. For example, Height 6 takes about 2 seconds, and the last
            // frame can overshoot Height by one frame's movement.
            if (_movement.CurrentState == CharacterStates.MovementStates.Ability2 && _heightLeft < Height && !slam)
            {
                _controller.GravityActive(false);
                _heightLeft += Time.deltaTime * 3;
                transform.position += Vector3.up * Time.deltaTime * 3;
            }

            if (_movement.CurrentState == CharacterStates.MovementStates.Ability2 && _heightLeft >= Height && !slam)
            {
                slam = true;
            }            
        }

        protected virtual void InitializeDamageArea()
        {
            // Damage is copied into the circle's StaminaWeaponDamageOnTouch once at
            // initialization, so later changes to Damage do not reach it.
            StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            StrikeArea.isTrigger = true;
        }

        public virtual void Airborne()
        {
            if (!AbilityPermitted
            || !IsOurStateOkay()
            || _movement.CurrentState == CharacterStates.MovementStates.Ability1
            || _movement.CurrentState == CharacterStates.MovementStates.Ability2
            || _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Ability2);
            
            PlayAbilityStartSfx();
            _initialY = this.transform.position.y;
            _heightLeft = 0f;
            slam = false;
            // The int overload of Random.Range gives an x offset from -10 to 9 units. y stays at
            // the height where the rise began, so the slam lands back at that level.
            teleportPoint = new Vector2(LevelManager.Instance.Players[0].transform.position.x + Random.Range(-10, 10), _initialY);
            WarningDecal.SetActive(true);
            // The decal moves only along x and keeps its own y.
            WarningDecal.transform.position = new Vector3(teleportPoint.x, WarningDecal.transform.position.y, 0f);
        }

        protected virtual void EnableDamageArea()
        {
            StrikeArea.enabled = true;
        }

        protected virtual void DisableDamageArea()
        {
            StrikeArea.enabled = false;
        }

        public void Slam()
        {
            int faceRight = 1;
            GameObject telEffect = Instantiate(TeleportEffect);
            telEffect.transform.position = this.transform.position;
            
            if (!GetComponentInParent<Character>().IsFacingRight)
            {
                faceRight = -1;
            }
            telEffect.transform.position += new Vector3(0 * faceRight, 2f, 0);

            // Jumps to the stored landing point; the teleport effect spawned just before marks the
            // spot left in the air.
            this.transform.position = new Vector3(teleportPoint.x, teleportPoint.y, 0f); ;
            GameObject expEffect = Instantiate(ExplosionEffect);
            expEffect.transform.position = this.transform.position;

            if (!GetComponentInParent<Character>().IsFacingRight)
            {
                faceRight = -1;
            }
            expEffect.transform.position += new Vector3(0 * faceRight, 2f, 0);

            EnableDamageArea();

            WarningDecal.SetActive(false);
        }

        public void EndAirborne()
        {

            // Gravity was switched off while rising and is restored only here, so the character
            // stays weightless until this is called.
            _animator.SetBool("ShootAnimOverride", false);
            base.EndAbility();
            slam = false;
            _heightLeft = 0f;
            _controller.GravityActive(true);
            DisableDamageArea();
        }

        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Airborne", AnimatorControllerParameterType.Bool);

            RegisterAnimatorParameter("Slam", AnimatorControllerParameterType.Bool);
                        
        }       

        /// <summary>
        /// At the end of the cycle, we send our current speed to our animator
        /// </summary>
        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Airborne", (_movement.CurrentState == CharacterStates.MovementStates.Ability2 && !slam), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "Slam", (slam), _character._animatorParameters);
        }
    }
}
