/*
 * Lets a boss summon an eruption object at its own position. Eruption only moves the boss into
 * Ability3, and only when none of Ability1 to Ability3 is active. ApplyEruptionEffect plays sound,
 * calls SummonEruption at the boss's position and refreshes the animator. SummonEruption creates a
 * new EruptionPrefab instance on each call and schedules its destruction after FissureDuration
 * seconds. It requires a PoolableObject on the instance, then positions and activates it, shakes
 * the camera and fires the spawn-complete notification.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this ability to a boss and it'll be able to summon an eruption at its position
    /// </summary>
    public class CharacterEruption : CharacterAbility
    {
        /// the time (in seconds) during which this ability will be active
        public float AbilityCastTime = 0f;

        /// the duration of the effects of this ability
        public int FissureDuration = 2;
        /// a list of effects that will be instantiated when the ability is used, and positionned relative to that object
        public System.Collections.Generic.List<GameObject> Effects;

        public System.Collections.Generic.List<GameObject> EffectsOnEnemy;
        public GameObject EruptionPrefab;
        public int EruptionDamage = 300;

        /// <summary>
        /// Holds only the most recent instance; each cast overwrites it, and earlier instances are
        /// still removed by their own Destroy timers.
        /// </summary>
        private GameObject eruption;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Eruption");
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

        /// <summary>
        /// Empty, so player input never starts this ability; only calls to Eruption do.
        /// </summary>
        protected override void HandleInput()
        {
        }

        public virtual void Eruption()
        {
            // A request is ignored while any of Ability1 to Ability3 is running.
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            // Ability3 is the state that UpdateAnimator maps to the Eruption bool.
            _movement.ChangeState(CharacterStates.MovementStates.Ability3);
            PlayAbilityStartSfx();
        }

        public void ApplyEruptionEffect()
        {
            PlayAbilityUsedSfx();
            // The eruption appears exactly at the boss's pivot, with no facing offset.
            SummonEruption(transform.position, true);
            UpdateAnimator();
        }

        protected virtual void EndEruption()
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
                    // Effects are only parented, with their local positions kept, and get no
                    // offset for facing.
                    particleEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                }
            }
        }

        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Eruption", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Eruption",
                (_movement.CurrentState == CharacterStates.MovementStates.Ability3),
                _character._animatorParameters);
        }

        #endregion

        public virtual GameObject SummonEruption(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            /// we instantiate the object
            eruption = Instantiate(EruptionPrefab);
            // The int is used as seconds, so with FissureDuration 2 the instance is destroyed two
            // seconds after this call.
            Destroy(eruption, FissureDuration);

            if (eruption == null)
            {
                return null;
            }

            // Halts the summon with an exception that names this boss object.
            if (eruption.GetComponent<PoolableObject>() == null)
            {
                throw new System.Exception(gameObject.name +
                                           " is trying to spawn objects that don't have a PoolableObject component.");
            }

            /// we position the object
            eruption.transform.position = spawnPosition;
            /// we activate the object
            eruption.gameObject.SetActive(true);
            // The camera shakes once for each eruption that is spawned.
            Camera.main.GetComponent<CameraShake>().Shake(1f, 0.15f);

            if (triggerObjectActivation)
            {
                if (eruption.GetComponent<PoolableObject>() != null)
                {
                    // Runs only when triggerObjectActivation is true, which ApplyEruptionEffect
                    // always passes.
                    eruption.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }

            // ApplyEruptionEffect does not use the returned instance; the eruption field keeps it.
            return eruption;
        }
    }
}
