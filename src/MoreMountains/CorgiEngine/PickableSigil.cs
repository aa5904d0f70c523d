/*
 * Gives the player one sigil of a colour when picked up: it adds the sigil's ID to the inventory,
 * raises the global per-colour sigil count, shows floating text and advances three achievement
 * counters. A callback registered with the shared update manager removes the pickup once the
 * inventory holds its ID, so collected sigils stay gone. With ShowTip set, the ID is added only
 * after a one-second coroutine that hides the visuals and shows a tip, which keeps the object
 * alive through the wait.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	///<summary>
	/// Add this script to an object and its Pick method will be called when the player hits that object
	///</summary>
    public class PickableSigil : PickableItem
    {
        /// <summary>
        /// Inventory key. Once LostKnightInventory has it, UpdateHandler destroys this object.
        /// </summary>
        public string sigilID;
        public SigilType type;

        /// <summary>
        /// Visual children, one per SigilType colour. UpdateMesh activates the one matching type
        /// and hides the rest.
        /// </summary>
        public GameObject Red;
        public GameObject Yellow;
        public GameObject Blue;
        public GameObject White;

        /// <summary>
        /// When true, Pick leaves the inventory add and the destruction to ShowSigilTip instead of
        /// doing them at once.
        /// </summary>
        public bool ShowTip;

        public void Start()
        {
            UpdateMesh();
            CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        /// <summary>
        /// Called through the update manager rather than Unity's Update. It does nothing while the
        /// inventory instance is null.
        /// </summary>
        private void UpdateHandler()
        {
            if (LostKnightInventory.Instance != null)
            {
                if (LostKnightInventory.Instance.Has(sigilID))
                {
                    Destroy(this.gameObject);
                }
            }
        }

        protected override void Pick()
        {
            Effects ();

            // In the ShowTip case the ID is held back, because UpdateHandler would otherwise see
            // it and destroy the object before the coroutine finishes.
            if (!ShowTip)
            {
                LostKnightInventory.Instance.Add(sigilID);
            }

            // The count rises immediately in both branches, so the tip does not delay it.
            GlobalLevelList.Instance.Sigils[type]++;

            GUIManager.Instance.FloatingText("+1 " + type.ToString() + " Sigil", this.transform);

            MMAchievementManager.AddProgress("sigils1", 1);
            MMAchievementManager.AddProgress("sigils10", 1);
            MMAchievementManager.AddProgress("sigils30", 1);

            if (ShowTip)
                StartCoroutine(ShowSigilTip());
            else
		        Destroy(this.gameObject);
        }

        IEnumerator ShowSigilTip()
        {
            Red.SetActive(false);
            Yellow.SetActive(false);
            Blue.SetActive(false);
            White.SetActive(false);

            // Waits one second of scaled game time before the tip appears.
            yield return new WaitForSeconds(1f);

            GUIManager.Instance.ShowSigilTip();

            LostKnightInventory.Instance.Add(sigilID);

            Destroy(this.gameObject);
        }

	    public override void ShowPrompt()
        {
            GUIManager.Instance.ShowPressKeyText("pick up the sigil");
        }
    
        public void UpdateMesh()
        {
            Red.SetActive(false);
            Yellow.SetActive(false);
            Blue.SetActive(false);
            White.SetActive(false);

            if (type == SigilType.Red)
                Red.SetActive(true);

            if (type == SigilType.Yellow)
                Yellow.SetActive(true);

            if (type == SigilType.Blue)
                Blue.SetActive(true);

            if (type == SigilType.White)
                White.SetActive(true);
        }

        /// <summary>
        /// Unregisters so the update manager stops calling into a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }

        /// <summary>
        /// When touched, calls the Pick feedbacks
        /// </summary>
        /// <param name="collider">Other.</param>
        public override void OnTriggerEnter2D(Collider2D collider)
        {   
            _collider=collider;

            // if the object is not enabled, we do nothing and exit
            if (ActiveDelay > 0f)
            {
                return;
            }

            if (CheckIfPickable())
            {
                if (RequiresActionToPickup)
                {
                    Character character=collider.GetComponent<Character>();
                    CharacterButtonActivation characterButtonActivation=collider.GetComponent<CharacterButtonActivation>();

                    if (!CheckConditions(character,characterButtonActivation))
                    {
                        return;
                    }

                    _characterButtonActivation=characterButtonActivation;
                    if (characterButtonActivation!=null)
                    {
                        characterButtonActivation.InButtonActivatedZone=true;
                        characterButtonActivation.PickableItemZone=this;
                    }
                    
                    ShowPrompt();
                }
                
                if (!RequiresActionToPickup)
                {
                    Effects ();
                    MMEventManager.TriggerEvent(new PickableItemEvent(this));
                    Pick ();
                }
            }
        }
    }
}
