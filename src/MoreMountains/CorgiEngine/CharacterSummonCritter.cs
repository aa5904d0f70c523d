/*
 * Lets a mob summon an exploding critter. SummonCritter enters the Ability2 movement state and
 * plays its start sound when no ability state from Ability1 to Ability3 is active. UpdateAnimator
 * drives the Summon animator bool from that state. SummonCritterApplyEffect then plays the used
 * sound and attaches the effect prefabs. It also spawns the critter two units above the character,
 * with its touch-damage lifetime taken from CritterDuration.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine 
{
    public class CharacterSummonCritter : CharacterAbility
    {
        public float AbilityCastTime;
        /// <summary>
        /// Lifetime given to the critter's touch-damage component, 2 by default.
        /// </summary>
        public int CritterDuration = 2;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public GameObject Critter;

        #region transform

        public override string HelpBoxText()
        {
            return "MOB ABILITY - Summon Exploding Critter";
        }

        public virtual void SummonCritter()
        {
            // The guard blocks while Ability1 to Ability3 runs. Ability2 is this ability's own
            // state, so a second call during a summon is refused.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || _movement.CurrentState == CharacterStates.MovementStates.Ability1
                || _movement.CurrentState == CharacterStates.MovementStates.Ability2
                || _movement.CurrentState == CharacterStates.MovementStates.Ability3
                )
                return;

            _movement.ChangeState(CharacterStates.MovementStates.Ability2);
            PlayAbilityStartSfx();
        }

        public void SummonCritterApplyEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();
            // Offset of two world units up: a character at (4, 0, 0) spawns its critter at (4, 2,
            // 0).
            SummonCritterPrefab(this.transform.position + Vector3.up * 2.0f, true);
        }

        protected virtual void EndSummon()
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
                    // Passing false keeps each effect's authored local offset once it is parented
                    // to the character.
                    EffectInstance.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
                }

            }

        }

        #endregion

        #region Animator

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Summon", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Summon", (_movement.CurrentState == CharacterStates.MovementStates.Ability2), _character._animatorParameters);    
        }

        #endregion

        public virtual GameObject SummonCritterPrefab(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {

            GameObject go = Instantiate(Critter);

            go.GetComponent<StaminaWeaponDamageOnTouch>().LifeTime = CritterDuration;
            
            if (go == null)
            {
                return null;
            }
           
            // Critter prefabs must carry a PoolableObject; without one an exception naming this
            // object is thrown.
            if (go.GetComponent<PoolableObject>()==null)
            {
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            go.transform.position = spawnPosition;
            go.gameObject.SetActive(true);
            // The check above throws when there is no PoolableObject, so by this point only the
            // flag decides whether the spawn-complete callback runs.
            if (triggerObjectActivation && (go.GetComponent<PoolableObject>() != null))
            {
                go.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
            }

            return go;
        }
     
    }
}
