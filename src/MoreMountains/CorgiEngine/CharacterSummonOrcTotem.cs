/*
 * Gives a boss a summon-totem ability and tracks whether its totem is alive. SummonTotem enters
 * the Ability3 state, which UpdateAnimator mirrors into the Summon animator bool.
 * SummonTotemApplyEffect spawns the totem seven units to the right, marks it alive, and hands it
 * this ability as its owner. DestroyTotem clears that flag and turns off the health's
 * invulnerability.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class CharacterSummonOrcTotem : CharacterAbility
    {
        public float AbilityCastTime;
        /// <summary>
        /// True from a summon until DestroyTotem runs.
        /// </summary>
        public bool TotemAlive;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public GameObject TotemPrefab;

        #region transform

        public override string HelpBoxText()
        {
            return "BOSS ABILITY - Summon Totem";
        }

        public virtual void SummonTotem()
        {
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || _movement.CurrentState == CharacterStates.MovementStates.Ability1
                || _movement.CurrentState == CharacterStates.MovementStates.Ability2
                || _movement.CurrentState == CharacterStates.MovementStates.Ability3
                )
                return;

            _movement.ChangeState(CharacterStates.MovementStates.Ability3);
            PlayAbilityStartSfx();
        }

        public void SummonTotemApplyEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();
            // Spawned seven world units to the right whatever the facing: a boss at x = 10 places
            // it at x = 17.
            GameObject newTotem = SummonTotemPrefab(this.transform.position + Vector3.right * 7.0f, true);
            TotemAlive = true;
            // The totem prefab must have a TotemHandler, which receives this ability as its owner.
            newTotem.GetComponent<TotemHandler>().OwnerOrc = this;
        }

        protected virtual void EndSummon()
        {
            base.EndAbility();
        }

        public void DestroyTotem()
        {
            TotemAlive = false;
            // Setting Invulnerable to false means the boss can take damage again once its totem is
            // gone.
            _health.Invulnerable = false;
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject EffectInstance;
                    EffectInstance = Instantiate(effect);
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
            MMAnimator.UpdateAnimatorBool(_animator, "Summon", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);    
        }

        #endregion

        public virtual GameObject SummonTotemPrefab(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {

            GameObject go = Instantiate(TotemPrefab);

            if (go == null)
            {
                return null;
            }

            go.transform.position = spawnPosition;
            go.gameObject.SetActive(true);
            // Unlike the other summons, a missing PoolableObject is allowed here and only skips
            // the spawn-complete callback.
            if (triggerObjectActivation && (go.GetComponent<PoolableObject>() != null))
            {
                go.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
            }

            return go;
        }

    }
}
