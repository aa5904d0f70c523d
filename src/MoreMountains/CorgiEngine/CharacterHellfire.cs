/*
 * A two-phase strike on the Ability3 button. Hellfire enters the Ability2 movement state and sets
 * windup, and while in that state the HellfireWindup and HellfireSmash animator bools follow the
 * windup and smash flags. The public steps then drive the rest. HellfireWindup spawns the windup
 * effect. FinishWindup switches the flags from windup to smash after HellfirePauseTime.
 * HellfireApplyEffect enables StrikeArea for 0.2 seconds, after which EndHellfire spawns
 * HellfirePrefab, ends the ability and disables the area again.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
    public class CharacterHellfire : CharacterAbility
    {
        public GameObject HellfireEffect;
        public GameObject HellfireSpawnPoint;
        public GameObject HellfirePrefab;
        public Collider2D StrikeArea;
        public float AbilityCastTime;
        public int Damage;

        public List<GameObject> Effects;

        public float HellfirePauseTime = 2f;

        public bool smash;
        public bool windup;


        protected override void Initialization()
        {
            base.Initialization();
            // The strike collider is made a trigger carrying Damage, then kept disabled until the
            // apply step; StrikeArea must carry a StaminaWeaponDamageOnTouch.
            InitializeDamageArea();
            DisableDamageArea();
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
            Jiggle();
        }

        protected virtual void InitializeDamageArea()
        {
            StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            StrikeArea.isTrigger = true;
        }

        protected override void HandleInput()
        {
            if (_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                Hellfire();
            }
        }

        public virtual void Hellfire()
        {
            // Refuses while any ability state is active, so a press during the strike does
            // nothing.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
            {
                return;
            }
            _movement.ChangeState(CharacterStates.MovementStates.Ability2);

            // Only windup is set here; smash stays false until HellfirePause sets it.
            windup = true;
        }

        public void HellfireWindup()
        {
            // smash is cleared at each step, so the smash bool stays true only between the end of
            // the pause and the apply step.
            smash = false;
            if (HellfireEffect != null)
            {
                GameObject effect = Instantiate(HellfireEffect);
                effect.transform.SetParent(HellfireSpawnPoint.transform, false);
                effect.transform.localPosition = Vector3.zero;
                if(!_character.IsFacingRight)
                {
                    // A negative x scale mirrors the effect for a left-facing character.
                    effect.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            PlayAbilityStartSfx();
            SetParticleEffects();
        }

        public void HellfireApplyEffect()
        {
            smash = false;
            PlayAbilityUsedSfx();
            EnableDamageArea();
            StartCoroutine(AbilityCasting());
            SetParticleEffects();
        }

        public void FinishWindup()
        {
            StartCoroutine(HellfirePause());
        }

        IEnumerator HellfirePause()
        {
            // After HellfirePauseTime (2 seconds by default), the animator moves from the windup
            // bool to the smash bool.
            yield return new WaitForSeconds(HellfirePauseTime);
            windup = false;
            smash = true;
        }

        IEnumerator AbilityCasting()
        {
            // The damage area stays enabled for 0.2 seconds.
            yield return new WaitForSeconds(0.2f);
            EndHellfire();
        }

        protected virtual void EnableDamageArea()
        {
            StrikeArea.enabled = true;
        }

        protected virtual void DisableDamageArea()
        {
            StrikeArea.enabled = false;
        }

        public virtual void EndHellfire()
        {
            if (HellfirePrefab != null)
            {
                GameObject effect = Instantiate(HellfirePrefab);
                effect.transform.SetParent(transform, false);
                // Places the effect 2.5 units along this object's local x axis.
                effect.transform.localPosition = Vector3.zero + Vector3.right * 2.5f;
                if (!_character.IsFacingRight)
                {
                    effect.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            EndAbility();
            smash = false;
            DisableDamageArea();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject particle in Effects)
                {

                    GameObject effect = Instantiate(particle);
                    effect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int modifier = 1;

                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        modifier = -1;
                    }

                    // Offsets the effect one unit toward the facing side and one unit down, in
                    // world space.
                    effect.transform.position += new Vector3(modifier, -1, 0);
                }
            }
        }

        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("HellfireWindup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("HellfireSmash", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// At the end of every cycle, we update the windup and smash states
        /// </summary>
        public override void UpdateAnimator()
        {
            // Both bools are gated on Ability2, so leaving that state clears them even if a flag
            // is still set.
            MMAnimator.UpdateAnimatorBool(_animator, "HellfireWindup", (_movement.CurrentState == CharacterStates.MovementStates.Ability2 && windup), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "HellfireSmash", (_movement.CurrentState == CharacterStates.MovementStates.Ability2 && smash), _character._animatorParameters);
        }
    }
}
