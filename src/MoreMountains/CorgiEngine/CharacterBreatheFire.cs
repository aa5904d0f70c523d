/*
 * Runs a boss fire-breath attack through one pre-placed trigger collider, StrikeArea.
 * Initialization writes Damage into the collider's StaminaWeaponDamageOnTouch, makes it a trigger
 * and switches it off. Strike only moves the boss into Ability1. ApplyStrike then turns the area
 * on and spawns effects, and EndStrike ends the ability and turns it off again. ProcessAbility
 * jiggles the boss during Ability1 and keeps the area off once the boss or the first player is
 * dead.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CharacterBreatheFire : CharacterAbility
    {
        public float AbilityCastTime;
        /// <summary>
        /// When true, the area is toggled by activating or deactivating the collider's whole
        /// GameObject; when false, only the Collider2D component is toggled.
        /// </summary>
        public bool DisableWholeObject;

        public System.Collections.Generic.List<GameObject> Effects;
        public System.Collections.Generic.List<GameObject> EffectsOnEnemy;
        
        public Vector3 EffectOffset;
        
        /// <summary>
        /// Must carry a StaminaWeaponDamageOnTouch, or InitializeDamageArea throws a
        /// NullReferenceException.
        /// </summary>
        public Collider2D StrikeArea;

        /// <summary>
        /// Copied into the collider once, during Initialization, so changes made later do not reach
        /// the damage component.
        /// </summary>
        public int Damage = 50;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Breathe Fire");
        }

        protected override void Initialization()
        {
            base.Initialization();
            InitializeDamageArea();
            // The area starts switched off, so it can only hurt after ApplyStrike.
            DisableDamageArea();
        }
        
        protected virtual void InitializeDamageArea()
        {
            StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            StrikeArea.isTrigger = true;
        }
        
        public override void ProcessAbility()
        {
            base.ProcessAbility();
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability1)
            {
                Jiggle();
            }
            // This check repeats every ability cycle, and only Players[0] is looked at.
            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead ||
                LevelManager.Instance.Players[0].ConditionState.CurrentState ==
                CharacterStates.CharacterConditions.Dead)
            {
                DisableDamageArea();
            }
        }

        public virtual void Strike()
        {
            // A request is ignored while any of Ability1 to Ability3 is running, so a second
            // strike cannot start on top of one already running.
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            // Ability1 is the state that UpdateAnimator maps to the FireBreath bool and that
            // ProcessAbility jiggles on.
            _movement.ChangeState(CharacterStates.MovementStates.Ability1);
            PlayAbilityStartSfx();
        }

        public void ApplyStrike()
        {
            PlayAbilityUsedSfx();
            EnableDamageArea();
            SetParticleEffects();
        }

        public void EndStrike()
        {
            base.EndAbility();
            DisableDamageArea();
            StopAbilityUsedSfx();
        }
        
        protected virtual void EnableDamageArea()
        {
            if (DisableWholeObject)
            {
                StrikeArea.gameObject.SetActive(true);
            }
            else
            {
                StrikeArea.enabled = true;
            }
        }

        protected virtual void DisableDamageArea()
        {
            if (DisableWholeObject)
            {
                StrikeArea.gameObject.SetActive(false);
            }
            else
            {
                StrikeArea.enabled = false;
            }
        }
        
        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject particleEffect = Instantiate(effect);
                    // With worldPositionStays false, the prefab's position is kept as a local
                    // position relative to the character.
                    particleEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int directionMultiplier = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight) directionMultiplier = -1;
                    // The x of the fixed offset flips with facing, but EffectOffset does not.
                    // Facing left with EffectOffset (1,0,0) gives (-4,3,0)+(1,0,0) = (-3,3,0).
                    particleEffect.transform.position += new Vector3(4 * directionMultiplier, 3, 0) + EffectOffset;
                }
            }
        }
        
        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("FireBreath", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "FireBreath",
                ((_movement.CurrentState == CharacterStates.MovementStates.Ability1)),
                _character._animatorParameters);
        }

        #endregion
    }
}
