/*
 * Lets the player put a CharacterRampage to sleep through a button interaction. EnableLullaby
 * stores the rampage and arms the trigger. ShowPrompt shows the prompt only while armed.
 * TriggerButtonAction disarms, shows LullabyEffect and calls PutToSleep. FinishRampage disarms and
 * hides LullabyEffect.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(Collider2D))]
    public class CerberusLullaby : ButtonActivated
    {

        public bool lullabyIsActive;

        public GameObject LullabyEffect;

        public GameObject LullabyReadyEffect;

        [Header("CerberusLullaby Settings")]

        public int BeamDamage = 150;

        protected CharacterRampage _rampage;

        private Collider2D coll;
        /// Start is called on the frame when a script is enabled just before
        /// any of the Update methods are called the first time.
        void Start()
        {
            // Starts disarmed, so the prompt stays hidden until EnableLullaby supplies a rampage.
            DisableLullaby();
        }

        public override void TriggerButtonAction()
        {
            if (!lullabyIsActive)
            {
                return;
            }

            LullabyEffect.SetActive(true);


            // Cleared here so any later press returns at the guard above until EnableLullaby arms
            // it again.
            lullabyIsActive = false;
            _rampage.PutToSleep();
            HidePrompt();

        }

        public void EnableLullaby(CharacterRampage rampage)
        {
            _rampage = rampage;
            lullabyIsActive = true;

            if (LullabyReadyEffect != null)
            {
                LullabyReadyEffect.SetActive(true);
            }
        }
        public void DisableLullaby()
        {
            lullabyIsActive = false;

            if (LullabyReadyEffect != null)
            {
                LullabyReadyEffect.SetActive(false);
            }
        }
        public override void ShowPrompt(Collider2D atCollider = null)
        {
            if (lullabyIsActive)
            {
                base.ShowPrompt(null);
            }
        }
        public void FinishRampage()
        {
            DisableLullaby();
            LullabyEffect.SetActive(false);
        }

        protected void OnTriggerStay2D(Collider2D collider)
        {
            // Runs each physics step while a collider stays inside the trigger, and the ShowPrompt
            // override filters it by the armed flag.
            ShowPrompt(null);
        }

    }
}
