/*
 * Implements the archer's arrow rain in three calls. ArrowRain enters Ability2 and records the
 * first player's position. ApplyArrowRain refreshes that position, spawns the upward volley above
 * the caster, plays sound, spawns effects and can shake the camera. ArrowRainFall then spawns the
 * falling volley FallHeight above the recorded position.
 */
using UnityEngine;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
    [AddComponentMenu("Corgi Engine/Character/Abilities/Character Arrow Rain")]
    public class CharacterArrowRain : CharacterAbility
    {
        public float AbilityCastTime;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public GameObject ArrowRainPrefab;
        public GameObject ArrowRainPrefabUp;
        public float ArrowsFallIn;
        public bool Shake;
        public float FallHeight = 6f;
        /// <summary>
        /// Target spot for the falling volley, written by both ArrowRain and ApplyArrowRain.
        /// ArrowRainFall aims where the player stood at the most recent of those calls.
        /// </summary>
        Vector3 characterPosition;

        /// <summary>
        /// Overrides the help box text.
        /// </summary>
        /// <returns>The help box text.</returns>
        public override string HelpBoxText()
        {
            return "BOSS ABILITY - Arrow Rain (For Skeleton Archer boss)";
        }

        /// <summary>
        /// Starts the Arrow Rain attack and remembers the player's position
        /// </summary>
        public virtual void ArrowRain()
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
            characterPosition = LevelManager.Instance.Players[0].transform.position;

                          
        }

        public void ApplyArrowRain()
        {
            // Refreshing here aims the volley where the player is at this moment rather than where
            // they were when the ability began.
            characterPosition = LevelManager.Instance.Players[0].transform.position;

            if (ArrowRainPrefabUp != null)
            {
                GameObject arrowRainOnUp = Instantiate(ArrowRainPrefabUp);
                arrowRainOnUp.transform.position = this.transform.position + Vector3.up * 2;
            }

            PlayAbilityStartSfx();
            PlayAbilityStartSfx();
            PlayAbilityStartSfx();
            SetParticleEffects();

            if (Shake)
            {
                // Requires a CameraShake component on the main camera whenever Shake is on.
                Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.2f);
            }

            

        }

        public void ArrowRainFall()
        {
            
                GameObject arrowRainFall = Instantiate(ArrowRainPrefab);
                // Spawned FallHeight units above the recorded spot, 6 by default.
                arrowRainFall.transform.position = characterPosition + Vector3.up * FallHeight;
            

        }

        /// <summary>
        /// Ends the Arrow Rain attack.
        /// </summary>
        protected virtual void EndArrowRain()
        {
            base.EndAbility();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject currentEffect = Instantiate(effect);
                    // With worldPositionStays false, each effect keeps its prefab's local offset
                    // relative to the character.
                    currentEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

                    //apply orientation
                    int faceRight = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        faceRight = -1;

                    }
                    // Then shifts it one unit toward the facing direction and one unit down in
                    // world space.
                    currentEffect.transform.position += new Vector3(faceRight, -1, 0);

                }
            }
        }
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
           
            RegisterAnimatorParameter("ArrowRain", AnimatorControllerParameterType.Bool);
        
        }

        /// <summary>
        /// At the end of the cycle, we send our current speed to our animator
        /// </summary>
        public override void UpdateAnimator()
        {
            
            // True for any Ability2 state of this character, not only one started by ArrowRain.
            MMAnimator.UpdateAnimatorBool(_animator, "ArrowRain", (_movement.CurrentState == CharacterStates.MovementStates.Ability2), _character._animatorParameters);
        }
    }
}
