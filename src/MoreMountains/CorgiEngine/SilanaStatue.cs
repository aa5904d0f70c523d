/*
 * Lets the player interrupt a CharacterSpiritStorm through a button interaction. EnableStatue
 * stores the storm, arms the statue and shows BallEffect. Pressing shows BallBeamEffect and starts
 * a coroutine that waits 0.13 seconds, then calls InterruptStorm with BeamDamage, disarms the
 * statue and hides both effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{

    [RequireComponent(typeof(Collider2D))]
    public class SilanaStatue : ButtonActivated
    {

        public bool statueIsActive;

        public GameObject BallEffect;

        public GameObject BallBeamEffect;

        [Header("Silana Statue Settings")]

        public int BeamDamage = 150;

        protected CharacterSpiritStorm _silanaStorm;

        private Collider2D coll;
        /// Start is called on the frame when a script is enabled just before
        /// any of the Update methods are called the first time.
        void Start()
        {
            // Starts disarmed with BallEffect hidden until EnableStatue is called.
            DisableStatue();
        }

        public override void TriggerButtonAction()
        {
            if (!statueIsActive)
            {
                return;
            }

                BallBeamEffect.SetActive(true);


            // Cleared at once, so presses during the 0.13 second delay return at the guard and
            // cannot queue a second interrupt.
            statueIsActive = false;
            StartCoroutine(ShootSilana());

        }

        public void EnableStatue(CharacterSpiritStorm storm)
        {
            _silanaStorm = storm;
            statueIsActive = true;
                BallEffect.SetActive(true);
        }
        public void DisableStatue()
        {
            statueIsActive = false;
                BallEffect.SetActive(false);
        }
        public override void ShowPrompt(Collider2D atCollider = null)
        {
            if (statueIsActive)
            {
                // Only an armed statue shows the prompt, and the passed collider is replaced by
                // null.
                base.ShowPrompt(null);
            }
        }
        private IEnumerator ShootSilana()
        {
            yield return new WaitForSeconds(0.13f);
            _silanaStorm.InterruptStorm(BeamDamage);
            DisableStatue();
            BallBeamEffect.SetActive(false);
        }

        protected override void OnTriggerExit2D(Collider2D collider)
        {
            base.OnTriggerExit2D(collider);
        }

    }
}
