using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	///<summary>
	/// Add this script to an object and its Pick method will be called when the player hits that object
	///</summary>
    [AddComponentMenu("Corgi Engine/Items/Pickable Weapon")]
    public class PickableKey : PickableItem 
    {
        public string itemName;

        /// <summary>
        /// Adds the key to the inventory by name and shows the key icon in the HUD.
        /// </summary>
        protected override void Pick()
        {
            Effects ();
            Debug.Log("Got key");

            LostKnightInventory.Instance.Add(itemName);
            GUIManager.Instance.ToggleKeyIcon(true);

            Destroy(this.gameObject);
        }

        public override void ShowPrompt()
        {
            GUIManager.Instance.ShowPressKeyText("pick up the key");
        }
    }
}
