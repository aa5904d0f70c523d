/*
 * A collectible lore page keyed by LID. Its CollectedUpdateManager callback destroys it once
 * LostKnightInventory already holds LID. When the first player's character touches it, its text is
 * appended to the global lore pages, LID is added to the inventory, the callback is unregistered
 * and the object is destroyed.
 */
using UnityEngine;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Put this class on a game object with a collider (2D) to create a collectible lore page.
	/// </summary>
	[RequireComponent (typeof (Collider2D))]
	public class LoreText : MonoBehaviour
	{
		[TextArea(20,20)]
		public string LText = "None";
		public string LID;
		public AudioClip SoundEffect;

		public void Start() {
			CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
		}

		private void UpdateHandler() {
			if (LostKnightInventory.Instance != null && LostKnightInventory.Instance.Has(LID)) {
				CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
				Destroy(this.gameObject);
			}
		}

		protected virtual void OnTriggerEnter2D(Collider2D collider)
		{
			
			Character character = collider.GetComponent<Character>();
			if (character == null)
			{
				return;
			}

			if (character.PlayerID == LevelManager.Instance.Players[0].PlayerID)
			{
				GlobalLevelList.Instance.LorePages.Add(LText);
				CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
				LostKnightInventory.Instance.Add(LID);

				// The default text "None" is still stored as a page, but it does not highlight the
				// lore icon.
				if (LText != "None")
				{
					GUIManager.Instance.HighlightLoreIcon();
				}

				if (SoundEffect != null)
                {
					PersistentSingleton<SoundManager>.Instance.PlaySound(SoundEffect, collider.transform.position, 0.0f, false);
				}

				Destroy(this.gameObject);
			}
		}
	}
}
