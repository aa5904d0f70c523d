/*
 * Gives a mob an acid rain ability. AcidRain switches the movement state to Ability4 when Ability1
 * to Ability3 aren't running, and UpdateAnimator mirrors that state into the AcidRain animator
 * bool. The two ApplyEffect methods play the start sound, attach the effect prefabs to the
 * character, and spawn rain either on this character or on the first player. SummonAcidRainPrefab
 * creates the rain, sets its damage and lifetime, then places and activates it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine 
{
    public class CharacterAcidRain : CharacterAbility
    {
        public float AbilityCastTime;
        /// <summary>
        /// Seconds the spawned rain lives. It is used both for the delayed Destroy and for the
        /// child DestorySelf timer.
        /// </summary>
        public int AcidRainDuration = 5;
        public int AcidRainDamage = 75;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public GameObject AcidRainPrefab;
        /// <summary>
        /// Holds only the most recent rain; a new summon replaces the reference and leaves the
        /// earlier object alone.
        /// </summary>
        private GameObject rain;

        #region transform

        public override string HelpBoxText()
        {
            return "MOB ABILITY - Acid Rain";
        }

        public virtual void AcidRain()
        {
            // Ability4 is not in this list, so calling AcidRain while already raining passes the
            // check and just re-enters the same state.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || _movement.CurrentState == CharacterStates.MovementStates.Ability1
                || _movement.CurrentState == CharacterStates.MovementStates.Ability2
                || _movement.CurrentState == CharacterStates.MovementStates.Ability3
                )
                return;

            _movement.ChangeState(CharacterStates.MovementStates.Ability4);
        }

        public void AcidRainApplyEffect()
        {
            PlayAbilityStartSfx();
            SetParticleEffects();
            SummonAcidRainPrefab(this.transform.position, true);
        }

        public void AcidRainApplyEffectAtPlayer()
        {
            PlayAbilityStartSfx();
            SetParticleEffects();
            // Uses the first entry of the level's player list, so with several players only that
            // one is targeted.
            SummonAcidRainPrefab(LevelManager.Instance.Players[0].transform.position, true);
        }

        IEnumerator AbilityCasting()
        { 
            yield return new WaitForSeconds(this.AbilityCastTime);
            EndRain();
        }

        protected virtual void EndRain()
        {
            base.EndAbility();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject spell in Effects)
                {
                    GameObject EffectInstance;
                    EffectInstance = Instantiate(spell);
                    // SetParent with false keeps the prefab's local position, so each effect sits
                    // at its authored offset from the character.
                    EffectInstance.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
                }

            }

        }

        #endregion

        #region Animator

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("AcidRain", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "AcidRain", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);    
        }

        #endregion

        public virtual GameObject SummonAcidRainPrefab(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {

            rain = Instantiate(AcidRainPrefab);

            // Destroy with a delay removes the rain AcidRainDuration seconds later, for example 5
            // seconds with the default.
            Destroy(rain, AcidRainDuration);

            rain.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = AcidRainDamage;

            rain.GetComponentInChildren<DestorySelf>().destoryTime = AcidRainDuration;
            
            if (rain == null)
            {
                return null;
            }
           
            // Rain prefabs must carry a PoolableObject; without one an exception naming this
            // object is thrown.
            if (rain.GetComponent<PoolableObject>()==null)
            {
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            rain.transform.position = spawnPosition;
            rain.gameObject.SetActive(true);
            if (triggerObjectActivation && (rain.GetComponent<PoolableObject>() != null))
            {
                rain.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
            }

            return rain;
        }
     
    }
}
