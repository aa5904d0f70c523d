/*
 * A trigger zone that shows TutText through GUIManager while the first registered player is inside
 * it. Entering shows the text and plays an optional sound at the player's position, and leaving
 * hides the text. With UseOnlyOnce, the first display sets _used, which blocks later entries.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(Collider2D))]
    public class TutorialText : MonoBehaviour
    {
        public string TutText = "None";

        public AudioClip SoundEffect;

        public bool UseOnlyOnce;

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

            if (newCharacter.PlayerID == LevelManager.Instance.Players[0].PlayerID)
            {
                // The default "None" means there is no text, so nothing is shown and _used stays
                // false. The sound still plays on every entry.
                if (TutText != "None")
                {
                    GUIManager.Instance.ShowTutorialText(TutText);
                    if (UseOnlyOnce)
                    {
                        _used = true;
                    }
                }
                if (SoundEffect != null)
                {
                    SoundManager.Instance.PlaySound(SoundEffect, collider.transform.position);
                }
            }
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            Character newCharacter = collider.GetComponent<Character>();
            if (newCharacter == null)
            {
                return;
            }
            // Exit has no _used check, so a once-only zone still hides its text when the player
            // leaves after the single showing.
            if (newCharacter.PlayerID == LevelManager.Instance.Players[0].PlayerID)
            {
                if (TutText != "None")
                {
                    GUIManager.Instance.HideTutorialText();
                }
            }
        }
    }
}
