/*
 * Implements the banshee scream. Scream enters Ability3 after the usual ability checks.
 * ApplyBansheeScream then plays the sound, enables the scream collider and spawns effects, and
 * EndScream ends the ability and disables the collider again. The collider's
 * StaminaWeaponDamageOnTouch takes its damage from Damage at initialization.
 */
using UnityEngine;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
    [AddComponentMenu("Corgi Engine/Character/Abilities/Character Banshee Scream")]
    public class CharacterBansheeScream : CharacterAbility
    {
        public float AbilityCastTime;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public LayerMask TargetLayerMask;
        public int Damage = 10;

        [Header("Effect Area")]
        public Collider2D ScreamArea;
       
        /// <summary>
        /// Overrides the help box text.
        /// </summary>
        /// <returns>The help box text.</returns>
        public override string HelpBoxText()
        {
            return "BOSS ABILITY - Banshee Scream for Silana";
        }

        protected override void Initialization()
        {
            base.Initialization();
            InitializeDamageArea();
            // The collider starts disabled, so it deals damage only between ApplyBansheeScream and
            // EndScream.
            DisableDamageArea();
        }

        protected virtual void InitializeDamageArea()
        {
            // Damage is copied once here; later changes to Damage do not reach the collider.
            ScreamArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            ScreamArea.isTrigger = true;
          

        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();

            // Jiggle runs each frame while the movement state is Ability2, whereas Scream itself
            // puts the character in Ability3.
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability2)
            {
                Jiggle();
            }
        }

        /// <summary>
        /// Starts the Banshee Scream
        /// </summary>
        public virtual void Scream()
        {
            // Refuses to start when the ability is not permitted, the base state check fails, or
            // any of the three ability states is already active. Abilities sharing these states
            // therefore cannot overlap.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || _movement.CurrentState == CharacterStates.MovementStates.Ability1
                || _movement.CurrentState == CharacterStates.MovementStates.Ability2
                || _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Ability3);
        }

        public void ApplyBansheeScream()
        {
            PlayAbilityStartSfx();
            EnableDamageArea();
            SetParticleEffects();
        }

        /// <summary>
        /// Ends the Banshee Scream.
        /// </summary>
        protected virtual void EndScream()
        {
            base.EndAbility();
            DisableDamageArea();
        }

        protected virtual void EnableDamageArea()
        {
            ScreamArea.enabled = true;
        }

        protected virtual void DisableDamageArea()
        {
            ScreamArea.enabled = false;
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject currentEffect = Instantiate(effect);
                    // Parented with worldPositionStays false, so each effect sits at its prefab's
                    // local offset and moves with the character.
                    currentEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                }
            }
        }
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {

            RegisterAnimatorParameter("Scream", AnimatorControllerParameterType.Bool);

        }

        /// <summary>
        /// At the end of the cycle, we send our current speed to our animator
        /// </summary>
        public override void UpdateAnimator()
        {

            // Also true when another ability on this character uses Ability3.
            MMAnimator.UpdateAnimatorBool(_animator, "Scream", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);
        }
    }
}
