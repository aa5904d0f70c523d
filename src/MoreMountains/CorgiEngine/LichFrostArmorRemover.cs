/*
 * Lets the player strip a CharacterFrostArmor through a button interaction. EnableArmor stores the
 * armor, arms the trigger and shows ActiveEffect. ShowPrompt shows the prompt only while armed.
 * TriggerButtonAction disarms, shows Effect, calls DestroyArmor and hides ActiveEffect.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(Collider2D))]
    public class LichFrostArmorRemover : ButtonActivated
    {

        [Header("FrostArmor Remover Settings")]

        public bool ArmorIsActive;

        public GameObject ActiveEffect;

        public GameObject Effect;

        protected CharacterFrostArmor _frostArmor;

        private Collider2D coll;
        void Start()
        {
            // Starts disarmed, so pressing does nothing until EnableArmor supplies an armor.
            DisableArmor();
        }

        public override void TriggerButtonAction()
        {
            if (!ArmorIsActive)
            {
                return;
            }
            if (Effect != null)
            {
                Effect.SetActive(true);
            }


            // Cleared before DestroyArmor so later presses return at the guard until the remover
            // is armed again.
            ArmorIsActive = false;
            _frostArmor.DestroyArmor();
            if (ActiveEffect != null)
            {
                ActiveEffect.SetActive(false);
            }

        }

        public void EnableArmor(CharacterFrostArmor armor)
        {
            _frostArmor = armor;
            ArmorIsActive = true;

            if (ActiveEffect != null)
            {
                ActiveEffect.SetActive(true);
            }
        }
        public void DisableArmor()
        {
            ArmorIsActive = false;

            if (ActiveEffect != null)
            {
                ActiveEffect.SetActive(false);
            }
        }
        public override void ShowPrompt(Collider2D atCollider = null)
        {
            if (ArmorIsActive)
            {
                // The given collider is ignored, and the base is always called with null.
                base.ShowPrompt(null);
            }
        }

        protected override void OnTriggerExit2D(Collider2D collider)
        {
            base.OnTriggerExit2D(collider);
        }

    }
}
