/*
 * A channelled heal on the Ability2 button. A press enters the Ability2 state and starts
 * StartAbilityCast, but only when the ability is unlocked, no ability state is active, conviction
 * covers one tick and the cooldown is over. After InitialDelay, and only if the character is still
 * in Ability2, the cast plays its sound, spawns effects and runs AbilityCasting, which heals a
 * share of maximum health and spends conviction about once per second. EndPrayer stops the sound,
 * returns to Idle unless the state has already changed, and removes the effect 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{ 
    public class CharacterHealingPrayer : CharacterAbility
    {
        [Header("Timing")]

        public float InitialDelay = 0f;

        protected Collider2D _damageArea;
        public float HealPercentPerSecond = 0.15f;
        public float ConvictionCost = 0;
        public float AbilityCastTime = 0;
        public float AbilityCooldown= 0;
        /// <summary>
        /// Seconds until the prayer can be cast again; it is set to AbilityCooldown when casting
        /// starts and counted down in HandleInput.
        /// </summary>
        public float CooldownLeft = 0;

        public string BuffText = string.Empty;

        public float TickDuration = 2f;

        public List<GameObject> Effects;

        /// <summary>
        /// Holds the most recently spawned effect instance, which DestroyParticles removes after
        /// the prayer ends.
        /// </summary>
        private GameObject activeEffect;

        private AudioSource _healEffect;

        public override string HelpBoxText()
        {
            return "CONVICTION ABILITY - Healing Prayer, generic Battle Cleric ability";
        }

        protected override void HandleInput()
        {
            if (_inputManager.Ability2Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                HealingPrayer();
            }
            // The countdown only advances while HandleInput runs, and it can end slightly below
            // zero; HealingPrayer tests for > 0, so any value at or below zero permits a cast.
            if(CooldownLeft > 0)
            {
                CooldownLeft -= Time.deltaTime;
            }
        }

        protected virtual void HealingPrayer()
        {
            // Entry 1 of the unlock list gates this ability.
            if (!GlobalLevelList.Instance.AbilityUnlocked[1])
            {
                return;
            }
            // ConvictionCost/AbilityCastTime is the conviction spent per tick: a cost of 30 over 3
            // seconds needs 10 available to start.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
                || !_chsw.CheckConviction(ConvictionCost/AbilityCastTime)
                || CooldownLeft > 0)
            {
                return;
            }
            _movement.ChangeState(CharacterStates.MovementStates.Ability2);

            StartCoroutine(StartAbilityCast());
        }

        IEnumerator StartAbilityCast()
        {
            // The cooldown starts before InitialDelay, so it is used up even if the cast is
            // dropped below.
            CooldownLeft = AbilityCooldown;
            yield return new WaitForSeconds(InitialDelay);
            // If the state changed during the delay, the cast is abandoned with no sound or
            // effects.
            if(_movement.CurrentState != CharacterStates.MovementStates.Ability2)
            {
                yield break;
            }
            _abilityInProgressSfx = PersistentSingleton<SoundManager>.Instance.PlaySound(AbilityStartSfx, transform.position);

            SetParticleEffects();
            StartCoroutine(AbilityCasting());
            UpdateAnimator();
        }

        IEnumerator AbilityCasting()
        {
            // tick starts at 1 so the first heal lands on the first frame rather than a second
            // later.
            float tick = 1f;
            float durationLeft = AbilityCastTime;
            Health health = GetComponent<Health>();
            while (durationLeft > 0)
            {
                tick += Time.deltaTime;
                durationLeft -= Time.deltaTime;
                // Leaving Ability2 mid-cast ends the prayer without forcing Idle over whatever
                // state replaced it.
                if (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability2)
                {
                    
                    EndPrayer(true);
                    yield break;
                }
                if (tick >= 1)
                {
                    // Heal per tick is ModifiedMaximumHealth times HealPercentPerSecond, raised 7%
                    // per abilities skill point: 200 max health at 0.15 with 2 points gives
                    // 200*0.15*1.14 = 34.2, truncated to 34.
                    int healAmount = (int)(health.ModifiedMaximumHealth * HealPercentPerSecond * (1 + 0.07f * GlobalLevelList.Instance.skills["abilities"]));
                    health.CurrentHealth += healAmount;
                    // Clamping keeps the heal from pushing health past the maximum.
                    health.CurrentHealth = Mathf.Clamp(health.CurrentHealth, 0, health.ModifiedMaximumHealth);
                    GUIManager.Instance.UpdateHealthBar(health.CurrentHealth, 0.0f, health.ModifiedMaximumHealth, _character.PlayerID, health.ShieldValue);
                    // Resetting to 0 rather than subtracting 1 discards the overshoot, so ticks
                    // land slightly more than one second apart.
                    tick = 0;
                    _chsw.SpendConviction(ConvictionCost / AbilityCastTime);

                    BuffText = string.Empty + healAmount;
                    GUIManager.Instance.FloatingText(BuffText, _character.transform, new Color(62f / 255f, 221f / 255f, 74f / 255f));

                    // The prayer stops early once conviction is spent or health is full.
                    if (_chsw.Conviction <= 0 || health.CurrentHealth >= health.ModifiedMaximumHealth)
                    {
                        EndPrayer();
                        yield break;
                    }
                }
                // WaitForSeconds(0) resumes on a later frame, so the loop advances once per frame
                // using Time.deltaTime.
                yield return new WaitForSeconds(0);
            }
            // Reached when the full AbilityCastTime has elapsed.
            EndPrayer();


        }

        protected virtual void EndPrayer(bool noStateChange = false)
        {
            // _abilityInProgressSfx is set in StartAbilityCast, which always runs before
            // AbilityCasting can reach this.
            _abilityInProgressSfx.Stop();

            if (noStateChange)
            {
                // the state has already been changed elsewhere
            }
            else
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
            }

            StartCoroutine(DestroyParticles());


        }
        private IEnumerator DestroyParticles()
        {
            // The delay lets the effect linger for 1.5 seconds after the prayer ends.
            yield return new WaitForSeconds(1.5f);
            if (activeEffect != null)
            {
                Destroy(activeEffect);
            }
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject particle in Effects)
                {
                    activeEffect = Instantiate(particle);
                    activeEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

                    int modifier = 1;

                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        modifier = -1;
                    }
                    // Offsets the effect one unit toward the facing side and one unit up, in world
                    // space.
                    activeEffect.transform.position += new Vector3(modifier, 1, 0);
                }


            }
        }
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("HealingPrayer", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// At the end of every cycle, we update the praying state
        /// </summary>
        public override void UpdateAnimator()
        {
            // The bool is true whenever the movement state is Ability2, whichever ability set that
            // state.
            MMAnimator.UpdateAnimatorBool(_animator, "HealingPrayer", (_movement.CurrentState == CharacterStates.MovementStates.Ability2), _character._animatorParameters);
        }
    }
}
