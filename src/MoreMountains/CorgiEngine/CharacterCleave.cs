using MoreMountains.Tools;
using UnityEngine;
using System.Collections;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this ability to a boss and it'll be able to cleave at targets in front of it
    /// </summary>
    public class CharacterCleave : CharacterAbility
    {
        public float Damage = 100;
        /// the cost of each cast, in Stamina points
        public float ConvictionCost = 0f;
        /// the time (in seconds) during which this ability will be active
        public float AbilityCastTime = 0f;
        /// the cooldown (in seconds) between two uses of this ability
        public float AbilityCooldown = 0f;
        /// a list of effects that will be instantiated when the ability is used, and positionned relative to that object
        public System.Collections.Generic.List<GameObject> Effects;
        /// a list of effects that will be instantiated when the ability is used, and positionned relative to the character
        public System.Collections.Generic.List<GameObject> EffectsOnEnemy;
        /// the layers to which the swing can reach
        public LayerMask TargetLayerMask;

        /// the size of the area of effect
        [Header("Effect Area")] 
        public Vector2 AreaSize = new Vector2(1f, 1f);
        /// the offset of the effect area (by default the boss's position) 
        public Vector2 AreaOffset = new Vector2(1f, 0f);
        /// the time (in seconds) during which the effect area will be active 
        public float ActiveDuration = 1f;

        [Header("Timing")] 
        public float Windup;

        protected Collider2D _damageArea;
        protected bool _cleaveWindup;
        protected bool _cleaveSwing;

        /// <summary>
        /// Melee weapon trail assigned in the inspector.
        /// </summary>
        public MeleeWeaponTrail mwt;

        private int pullcycles;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Cleave (For Nuntrun)");
        }
        
        protected override void Initialization()
        {
            base.Initialization();
            CreateDamageArea();
            DisableDamageArea();
        }

        protected virtual void CreateDamageArea()
        {
            // The damage area is built at runtime as a child trigger box sized by AreaSize and
            // shifted by AreaOffset; edits to those fields after initialization have no effect on
            // it.
            GameObject boxCollider = new GameObject();
            boxCollider.name = this.name + "CleaveDamageArea";
            boxCollider.transform.position = transform.position;
            boxCollider.transform.rotation = transform.rotation;
            /// no need to track it
            boxCollider.transform.SetParent(transform);
            BoxCollider2D newCollider = boxCollider.AddComponent<BoxCollider2D>();
            newCollider.offset = AreaOffset;
            newCollider.size = AreaSize;
            _damageArea = newCollider;
            _damageArea.isTrigger = true;
        }
        
        public override void ProcessAbility()
        {
            base.ProcessAbility();
            // The jiggle runs only in the swing phase, not during windup.
            if (_cleaveSwing && (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability3))
            {
                Jiggle();
            }
            
            // On the first animator transition after the swing, the area is disabled and
            // CleavePullOut set; the camera shakes only the first time, since the flag is then
            // already true.
            if (_animator.GetBool("CleaveSwing") && (pullcycles == 0) && _animator.IsInTransition(0))
            {
                if (!_animator.GetBool("CleavePullOut"))
                {
                    Camera.main.GetComponent<CameraShake>().Shake(0.1f, 0.05f);
                    
                }
                DisableDamageArea();
                _animator.SetBool("CleavePullOut", true);
            }
            
            // CleavePullOut is cleared once the swing ends so the next cleave can shake again.
            if (!_animator.GetBool("CleaveSwing"))
            {
                _animator.SetBool("CleavePullOut", false);
            }
            
            // Guarantees the damage area is off whenever the boss has left Ability3, whatever
            // interrupted it.
            if (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability3)
            {
                DisableDamageArea();
            }
        }
        public virtual void Cleave()
        {
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            // A cleave always begins in windup; FinishCleaveWindup, called later, switches it to
            // the swing.
            _cleaveWindup = true;
            _cleaveSwing = false;
            _movement.ChangeState(CharacterStates.MovementStates.Ability3);
            PlayAbilityStartSfx();
        }
        
        public void ApplyCleaveEffect()
        {
            PlayAbilityUsedSfx();
            EnableDamageArea();
            Camera.main.GetComponent<CameraShake>().Shake(0.25f, 0.25f);
            // The cleave ends AbilityCastTime seconds after the hit frame, not after Cleave was
            // called.
            StartCoroutine(AbilityCasting());
            SetParticleEffects();
            UpdateAnimator();
        }
        
        private IEnumerator AbilityCasting()
        {
            yield return new WaitForSeconds(AbilityCastTime);
            EndCleave();
        }

        public void FinishCleaveWindup()
        {
            _cleaveWindup = false;
            _cleaveSwing = true;
        }
        
        protected virtual void EndCleave()
        {
            base.EndAbility();
            DisableDamageArea();
            _cleaveSwing = false;
            _cleaveWindup = false;
        }
        
        protected virtual void EnableDamageArea()
        {
            _damageArea.enabled = true;
        }

        protected virtual void DisableDamageArea()
        {
            _damageArea.enabled = false;
        }
        
        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject particleEffect = Instantiate(effect);
                    particleEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int directionMultiplier = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight) directionMultiplier = -1;
                    // Effects sit at half the area's horizontal offset, mirrored with facing, and
                    // one unit below its vertical offset; with AreaOffset (1, 0) facing left that
                    // is (-0.5, -1).
                    particleEffect.transform.position += new Vector3(AreaOffset.x/2 * directionMultiplier, AreaOffset.y-1, 0);
                    
                }
            }
        }
        
        #region Colliding
        /// <summary>
        /// When something enters the damage area, checks whether it should be hit
        /// </summary>
        /// <param name="collider">Collider.</param>
        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            Colliding(collider);
        }

        /// <summary>
        /// If the damage area is active and the collider is on a target layer, hurts its boss ability target
        /// </summary>
        /// <param name="collider">Collider.</param>
        protected virtual void Colliding(Collider2D collider)
        {
            // Ignores triggers while this component or the damage area is disabled, so contacts
            // outside the active window do nothing.
            if (!isActiveAndEnabled || !_damageArea.isActiveAndEnabled)
            {
                return;
            }

            if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
            {
                return;
            }

            // Only colliders on TargetLayerMask with a CharacterBossAbilityTarget are hurt; others
            // are ignored silently.
            CharacterBossAbilityTarget _colliderTarget =
                collider.gameObject.GetComponentNoAlloc<CharacterBossAbilityTarget>();
            if (_colliderTarget != null)
            {
                // A zero delay still defers the hit by one frame through the coroutine.
                StartCoroutine(DelayEffect(_colliderTarget,0));
            }
        }

        /// <summary>
        /// delays hurting target
        /// </summary>
        /// <param name="_colliderTarget">the target hit by the cleave</param>
        /// <param name="time">time after which the target will be hurt</param>
        /// <returns></returns>
        private IEnumerator DelayEffect(CharacterBossAbilityTarget _colliderTarget, float time)
        {
            yield return new WaitForSeconds(time);
            _colliderTarget.ProcessBossAbility(AbilityType.Cleave, Damage, EffectsOnEnemy,_chsw.gameObject);
            // The area is disabled after the first hit, so one cleave damages at most the targets
            // entering before that frame.
            DisableDamageArea();
        }

        #endregion
        
        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("CleaveWindup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("CleaveSwing", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "CleaveWindup",
                (_movement.CurrentState == CharacterStates.MovementStates.Ability3 && _cleaveWindup),
                _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "CleaveSwing",
                (_movement.CurrentState == CharacterStates.MovementStates.Ability3 && _cleaveSwing),
                _character._animatorParameters);
        }

        #endregion
    }
}
