using System;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this ability to a boss and it'll be able to summon a fissure in front of it
    /// </summary>
    public class CharacterFissure : CharacterAbility
    {
        /// the time (in seconds) during which this ability will be active
        public float AbilityCastTime = 0f;

        /// the duration of the fissure's effects of this ability
        public int FissureDuration = 2;
        /// a list of effects that will be instantiated when the ability is used, and positioned relative to that object
        public System.Collections.Generic.List<GameObject> Effects;
        /// a list of effects that will be instantiated when the ability is used, and positioned relative to the enemy
        public System.Collections.Generic.List<GameObject> EffectsOnEnemy;
        public GameObject FissurePrefab;
        public int FissureDamage = 300;

        private GameObject fissure;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Fissure");
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

        protected override void HandleInput()
        {
        }

        /// <summary>
        /// The fissure uses the Ability2 state, the same one as the fireball ability.
        /// </summary>
        public virtual void Fissure()
        {
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Ability2);
            PlayAbilityStartSfx();
        }

        public void ApplyFissureEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();
            SummonFissure(_character.transform.position, true);
        }

        protected virtual void EndFissure()
        {
            base.EndAbility();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject particleEffect = Instantiate(effect);
                    // Effects are parented to this component's transform, not the character's.
                    particleEffect.transform.SetParent(this.transform, false);
                }
            }
        }

        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Fissure", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Fissure",
                (_movement.CurrentState == CharacterStates.MovementStates.Ability2),
                _character._animatorParameters);
        }

        #endregion

        /// <summary>
        /// Spawns a fissure one unit in front of the boss and half a unit down, mirrored to face
        /// the same way, and destroys it after FissureDuration seconds.
        /// </summary>
        public virtual GameObject SummonFissure(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            /// we instantiate the object
            fissure = Instantiate(FissurePrefab);
            Destroy(fissure, FissureDuration);
            // The prefab needs a StaminaWeaponDamageOnTouch; its damage is replaced with
            // FissureDamage.
            fissure.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = FissureDamage;
            if (!_character.IsFacingRight)
            {
                // Flips the fissure's X scale when facing left so its visuals and damage area
                // point the way the boss faces.
                fissure.transform.localScale = Vector3.Scale(fissure.transform.localScale, new Vector3(-1, 1, 1));
            }

            if (fissure == null)
            {
                return null;
            }

            if (fissure.GetComponent<PoolableObject>() == null)
            {
                throw new Exception(gameObject.name +
                                    " is trying to spawn objects that don't have a PoolableObject component.");
            }

            /// we position the object
            fissure.transform.position = spawnPosition + (_character.IsFacingRight ? Vector3.right : Vector3.left) - new Vector3(0, 0.5f, 0);
            /// we activate the object
            fissure.gameObject.SetActive(true);
            Camera.main.GetComponent<CameraShake>().Shake(0.15f, 0.15f);

            if (triggerObjectActivation)
            {
                if (fissure.GetComponent<PoolableObject>() != null)
                {
                    fissure.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }

            return fissure;
        }
    }
}
