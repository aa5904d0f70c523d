using MoreMountains.Tools;
using UnityEngine;
using System.Collections;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this ability to a boss and it'll be able to enrage, moving faster for a while
    /// </summary>
    public class CharacterEnrage : CharacterAbility
    {
        /// the time (in seconds) during which this ability will be active
        public float AbilityCastTime = 0f;

        /// the duration of the effects of this ability
        public float BuffDuration = 10f;
        public bool Enraged;
        public float EnragedCooldownOnOtherAbilities = 0.5f;
        /// a list of effects that will be instantiated when the ability is used, and positionned relative to that object
        public System.Collections.Generic.List<GameObject> Effects;
        /// text displayed on enrage
        public string BuffText = "Enrage!";

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Enrage");
        }
        
        /// <summary>
        /// Enrage only enters Ability1; the speed buff itself starts when ApplyEnrage runs.
        /// </summary>
        public virtual void Enrage()
        {
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Ability1);

        }
        
        public void ApplyEnrage()
        {
            PlayAbilityStartSfx();
            SetParticleEffects();
            UpdateAnimator();
            // default(Color) is passed as the floating text colour.
            GUIManager.Instance.FloatingText(BuffText, _character.transform, default(Color));
            // A new enrage restarts the buff timer.
            StopCoroutine("EnrageDuration");
            StartCoroutine("EnrageDuration");
        }
        
        private IEnumerator EnrageDuration()
        {
            Camera.main.GetComponent<CameraShake>().Shake(0.3f, 0.15f);
            PlayAbilityUsedSfx();
            Enraged = true;
            // Speed becomes 1.5 times WalkSpeed, e.g. 6 becomes 9, for BuffDuration seconds.
            _characterBasicMovement.MovementSpeed = _characterBasicMovement.WalkSpeed * 1.5f;
            // EndEnrage is separate from this timer; the buff runs its full duration even after
            // the ability state ends.
            yield return new WaitForSeconds(BuffDuration);
            // Speed is reset to WalkSpeed, not to what it was before, so any other change to
            // MovementSpeed in the meantime is lost.
            _characterBasicMovement.MovementSpeed = _characterBasicMovement.WalkSpeed;
            Enraged = false;
        }
        
        protected virtual void EndEnrage()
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
                    particleEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int directionMultiplier = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight) directionMultiplier = -1;
                    particleEffect.transform.position += new Vector3(1 * directionMultiplier, 1, 0);

                }
            }
        }
        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Enrage", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Enrage",
                ((_movement.CurrentState == CharacterStates.MovementStates.Ability1)),
                _character._animatorParameters);
        }

        #endregion
    }
}
