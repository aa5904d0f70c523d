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
    [AddComponentMenu("Corgi Engine/Items/Pickable Weapon")]
    public class PickableArmorSet : PickableItem 
    {
        public string armorSet;

		/// <summary>
		/// Override the pick action to log the pickup and call the coroutine
		/// </summary>
        protected override void Pick()
        {
            Debug.Log("Got new Armor");

            // The real work runs in a coroutine so the slow motion and zoom can play before the
            // armor is equipped.
            StartCoroutine(EquipArmorAnimation());
        }

        public override void ShowPrompt()
        {
            GUIManager.Instance.ShowPressKeyText("pick up the armor set");
        }
	
		/// <summary>
		/// On pickup, equips the new armor set, flashes text and saves the game
		/// </summary>
        IEnumerator EquipArmorAnimation()
        {
            // Time scale 0.25 stretches the scaled 0.2 s waits below to 0.8 s of real time each.
            PersistentSingleton<GameManager>.Instance.SetTimeScale(0.25f);
            Camera.main.GetComponent<CameraController>().ZoomInOn(gameObject);
            yield return new WaitForSeconds(0.2f);
			GUIManager.Instance.FloatingText("Max Health and Damage increased", gameObject.transform);

            // Equipped after the first wait, so the floating text shows before the stats change.
            LostKnightInventory.Instance.EquipArmorSet(armorSet);

            yield return new WaitForSeconds(0.2f);
            // Time scale and zoom must be restored before Destroy, because destroying this object
            // also stops the coroutine.
            PersistentSingleton<GameManager>.Instance.SetTimeScale(1f);
            Camera.main.GetComponent<CameraController>().ZoomOut();
            Destroy (gameObject);

            // Runs after Destroy within the same frame; Unity destroys the object at the end of
            // the frame, so the save still happens.
            GlobalLevelList.Instance.SaveGame();
        }

        /// <summary>
        /// When touched, calls the Pick feedbacks
        /// </summary>
        /// <param name="collider">Other.</param>
        public override void OnTriggerEnter2D(Collider2D collider)
        {			
            // Kept so the base class can refer to the collider later.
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

                    // If the toucher fails the base pickup conditions, no prompt is shown.
                    if (!CheckConditions(character,characterButtonActivation))
                    {
                        return;
                    }

                    _characterButtonActivation=characterButtonActivation;
                    if (characterButtonActivation!=null)
                    {
                        // Registers this item as the button target, so pressing the action button
                        // picks it up.
                        characterButtonActivation.InButtonActivatedZone=true;
                        characterButtonActivation.PickableItemZone=this;
                    }
                    
                    ShowPrompt();
                }
                
                // With no action required, touching the item applies effects, raises the event and
                // picks it up at once.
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
