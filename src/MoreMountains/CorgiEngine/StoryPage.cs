/*
 * A one-shot trigger zone. When the first registered player's Character enters it, it plays an
 * optional sound at the zone's position, opens the story panel with StoryText, and then shuts
 * itself off.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(Collider2D))]
    public class StoryPage : MonoBehaviour
    {
        [TextArea(15, 20)]
        public string StoryText = "None";
        [Header("Music and Sounds")]
        public AudioClip EnterSoundEffect;

        private bool _used;

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (_used)
            {
                return;
            }

            Character newCharacter = collider.GetComponent<Character>();
            if (newCharacter == null)
            {
                return;
            }

            // Only the Character whose PlayerID matches Players[0] can trigger the page.
            if (newCharacter.PlayerID != LevelManager.Instance.Players[0].PlayerID)
            {
                return;
            }

            if (EnterSoundEffect != null)
            {
                SoundManager.Instance.PlaySound(EnterSoundEffect, transform.position);
            }

            GUIManager.Instance.ToggleStoryPanel(StoryText);
            // Unity still delivers trigger messages to disabled components, so _used is the check
            // that actually stops the page from opening again.
            this.enabled = false;
            _used = true;
        }
    }
}
