/*
 * Unlocks a named journal page in the global level list when the player picks it up, then removes
 * the pickup. On load, a pickup whose page is already unlocked removes itself, so a collected page
 * does not reappear.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Linq;

namespace MoreMountains.CorgiEngine
{
	///<summary>
	/// Add this script to an object and its Pick method will be called when the player hits that object
	///</summary>
    public class PickableJournalPage : PickableItem
    {
        public string itemName;

        /// <summary>
        /// Runs as the object loads, before any pickup can happen. Pages are matched to itemName by
        /// exact string equality.
        /// </summary>
        void Awake()
        {
            foreach (JournalPage page in GlobalLevelList.Instance.journalPages)
            {
                if (page.name == itemName && page.isUnlocked)
                  Destroy(this.gameObject);
            }
        }

        protected override void Pick()
        {
            Effects ();
            Debug.Log("Got page");

            GlobalLevelList.Instance.journalPages.Where(j => j.name == itemName).SingleOrDefault().isUnlocked = true;

            foreach (JournalPage page in GlobalLevelList.Instance.journalPages)
            {
                if (page.name == itemName)
                {
                    page.isUnlocked = true;
                }
            }

            Destroy(this.gameObject);
        }

        public override void ShowPrompt()
        {
            GUIManager.Instance.ShowPressKeyText("pick up the journal page");
        }
    }
}
