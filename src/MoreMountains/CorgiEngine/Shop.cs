/*
 * Turns a 2D trigger collider into a shop entry point built on ButtonActivated. The button action
 * toggles the shop panel through GUIManager, and the prompt is replaced by the GUIManager shop
 * text. When a player Character enters, an optional sound is played through SoundManager and an
 * optional effect object is shown. The player's exit hides the effect and stops the stored sound.
 * The base trigger handlers run first in both cases.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Add this class to a collider and it'll act as a shop opener
	/// </summary>
	[RequireComponent(typeof(Collider2D))]
	public class Shop : ButtonActivated 
	{
        public AudioClip Sfx;
        public GameObject Effect;

        /// <summary>
        /// Holds the source returned by PlaySound on the last player entry so the exit handler can
        /// stop it.
        /// </summary>
        private AudioSource playingSfx;

		public override void TriggerButtonAction()
		{
            OpenShop();
		}

        /// <summary>
        /// Ignores atCollider and does not call the base method, so only the shop text is shown.
        /// </summary>
        public override void ShowPrompt(Collider2D atCollider = null)
        {
            Singleton<GUIManager>.Instance.ShowShopText();
        }

        public void OpenShop()
        {
            Singleton<GUIManager>.Instance.ToggleShop();
        }

        protected override void OnTriggerEnter2D(Collider2D collider)
        {
            base.OnTriggerEnter2D(collider);

            // Sound and effect start only for the player, and only the player's exit turns them off.
            if (Sfx != null && collider.GetComponent<Character>() != null && collider.GetComponent<Character>().CharacterType == Character.CharacterTypes.Player)
            {
                playingSfx = PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position);
            }

            if (Effect != null && collider.GetComponent<Character>() != null && collider.GetComponent<Character>().CharacterType == Character.CharacterTypes.Player)
            {
                Effect.SetActive(true);
            }
        }

        protected override void OnTriggerExit2D(Collider2D collider)
        {
            base.OnTriggerExit2D(collider);

            if (collider.GetComponent<Character>() == null || collider.GetComponent<Character>().CharacterType != Character.CharacterTypes.Player)
            {
                return;
            }

            if (Effect != null)
            {
                Effect.SetActive(false);
            }

            if (playingSfx != null)
            {
                PersistentSingleton<SoundManager>.Instance.StopLoopingSound(playingSfx);
            }
        }
    }
}
