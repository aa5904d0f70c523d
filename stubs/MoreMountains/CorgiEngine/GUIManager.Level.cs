// Stand-in for the Corgi Engine GUIManager: the level objects' panels (zone title, tutorial, story, key icon, decals, ending HUD).
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine
{
    public partial class GUIManager
    {
        [Header("Level objects")]
        public Text ZoneTitleText;
        public float ZoneTitleDuration = 3f;
        public Text TutorialText;
        public GameObject StoryPanel;
        public Text StoryText;
        public GameObject KeyIcon;
        public GameObject SigilTip;
        public GameObject FrozenDecal;
        public GameObject HUD;
        public GameObject Buttons;
        public GameObject SkillIcon;
        public GameObject LootPanel;
        public CanvasGroup Fader;

        /// Shows the zone's title for ZoneTitleDuration real seconds.
        public virtual void FlashZoneTitle(string title)
        {
            if (ZoneTitleText == null) return;
            ZoneTitleText.text = title;
            ZoneTitleText.gameObject.SetActive(true);
            StopCoroutine(nameof(HideZoneTitle));
            StartCoroutine(nameof(HideZoneTitle));
        }

        IEnumerator HideZoneTitle()
        {
            yield return new WaitForSecondsRealtime(ZoneTitleDuration);
            ZoneTitleText.gameObject.SetActive(false);
        }

        public virtual void ShowTutorialText(string text)
        {
            if (TutorialText == null) return;
            TutorialText.text = text;
            TutorialText.gameObject.SetActive(true);
        }

        public virtual void HideTutorialText()
        {
            if (TutorialText != null) TutorialText.gameObject.SetActive(false);
        }

        /// Opens the story panel with this text, or closes it when open.
        public virtual void ToggleStoryPanel(string text)
        {
            if (StoryPanel == null) return;
            if (StoryText != null) StoryText.text = text;
            StoryPanel.SetActive(!StoryPanel.activeSelf);
        }

        public virtual void ToggleKeyIcon(bool state)
        {
            if (KeyIcon != null) KeyIcon.SetActive(state);
        }

        public virtual void ShowSigilTip()
        {
            if (SigilTip != null) SigilTip.SetActive(true);
        }

        /// Shows the frozen decal for the stun's duration.
        public virtual void ShowFrozenDecal(float duration)
        {
            if (FrozenDecal == null) return;
            FrozenDecal.SetActive(true);
            StartCoroutine(HideAfter(FrozenDecal, duration));
        }

        IEnumerator HideAfter(GameObject panel, float duration)
        {
            yield return new WaitForSeconds(duration);
            panel.SetActive(false);
        }

        /// Fades the screen to black (true) or back (false) over the duration, in real time.
        public virtual void FaderOn(bool state, float duration)
        {
            if (Fader == null) return;
            Fader.gameObject.SetActive(true);
            StartCoroutine(Fade(state ? 1f : 0f, duration));
        }

        IEnumerator Fade(float target, float duration)
        {
            float start = Fader.alpha;
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                Fader.alpha = Mathf.Lerp(start, target, t / duration);
                yield return null;
            }
            Fader.alpha = target;
        }
    }
}
