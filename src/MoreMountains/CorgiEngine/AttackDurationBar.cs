using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine
{	
	[RequireComponent(typeof(Health))]
    /// <summary>
    /// Add this to an object and an attack duration bar will be shown above its head
    /// </summary>
    public class AttackDurationBar : MonoBehaviour
    {

        /// the offset (in world units), relative to the object's center, to which the health bar will be displayed
        [Header("Offset")]
        [Information("Set the offset (in world units), relative to the object's center, to which the health bar will be displayed.",MoreMountains.Tools.InformationAttribute.InformationType.Info,false)]
        public Vector3 HealthBarOffset = new Vector3(0f,0f,0f);

        
        protected Health _health;
        protected ProgressBar _progressBar;
        
        [Header("Healthbar Properties ")]
        /// the size (in world units) of the healthbar
        [Information("Set the size (in world units), padding, back and front colors of the healthbar.",MoreMountains.Tools.InformationAttribute.InformationType.Info,false)]
        public Vector2 Size = new Vector2(1f,0.2f);
        /// the padding around the bar - it'll use that when displaying the foreground
        public Vector2 BackgroundPadding = new Vector2(0.01f,0.01f);
        /// the front color of the bar
        public Color ForegroundColor = Color.white;
        /// the back color of the bar
        public Color BackgroundColor = Color.black;

        [Header("Display")]
        [Information("Here you can define whether or not the healthbar should always be visible. If not, you can set here how long after a hit it'll remain visible.",MoreMountains.Tools.InformationAttribute.InformationType.Info,false)]
        /// whether or not the bar should always be visible
        public bool AlwaysVisible = true;
        /// if the bar's not always visible, duration is defines how long it should be shown for after a hit, in seconds
        public float DisplayDurationOnHit = 1.0f;

        private Image foregroundImage;
        private bool UpdateActive = false;
        /// <summary>
        /// On Start, we instantiate our progress bar
        /// </summary>
        protected virtual void Start()
        {
			GameObject progressBar = new GameObject();
			progressBar.transform.SetParent(this.transform);
			progressBar.name="AttackDurationBar";
		    _progressBar=progressBar.AddComponent<ProgressBar>();

            Canvas canvas=progressBar.AddComponent<Canvas>();
            canvas.renderMode=RenderMode.WorldSpace;
            canvas.transform.localScale=Vector3.one;
            canvas.GetComponent<RectTransform>().sizeDelta=Size;
            // The canvas is placed once here in world space; being parented, it then follows the
            // object with this offset.
            canvas.transform.position=this.transform.position+HealthBarOffset;

			GameObject progressBarBackground = new GameObject();
			progressBarBackground.transform.SetParent(progressBar.transform);
			progressBarBackground.name="AttackBar Background";
            Image backgroundImage =progressBarBackground.AddComponent<Image>();
            backgroundImage.color=BackgroundColor;
            backgroundImage.transform.localScale=Vector3.one;
            backgroundImage.GetComponent<RectTransform>().sizeDelta=Size;
			backgroundImage.GetComponent<RectTransform>().anchoredPosition=Vector3.zero;
            
			GameObject progressBarForeground = new GameObject();
			progressBarForeground.transform.SetParent(progressBar.transform);
			progressBarForeground.name="AttackBar Foreground";
            foregroundImage =progressBarForeground.AddComponent<Image>();
            foregroundImage.color=ForegroundColor;
			foregroundImage.transform.localScale=Vector3.one;
			RectTransform foregroundRectTransform = foregroundImage.GetComponent<RectTransform>();
			// The foreground is smaller than the background by twice the padding, one padding on
			// each side.
			foregroundRectTransform.sizeDelta=Size-BackgroundPadding*2;
			// Pivot is set to zero after this offset, so the foreground's lower-left corner sits
			// half its size left and down of the canvas center. With the default 1 x 0.2 size and
			// 0.01 padding it is 0.98 x 0.18, placed at (-0.49, -0.09).
			foregroundRectTransform.anchoredPosition = - foregroundRectTransform.sizeDelta/2;
			foregroundImage.GetComponent<RectTransform>().pivot=Vector2.zero;

            _progressBar.ForegroundBar=foregroundImage.transform;
			
			// The bar starts hidden and only shows through UpdateBar.
			_progressBar.gameObject.SetActive(false);

        }

        /// <summary>
        /// This overload takes one float and ends at once without touching the bar.
        /// </summary>
        public IEnumerator UpdateBar(float time)
        {
            yield break;
        }
		public void HideBar(){
			_progressBar.gameObject.SetActive(false);
		}
		

        /// <summary>
        /// Updates our progress bar with the given attack timing, tinting it red if the attack is interrupted
        /// </summary>
        public virtual void UpdateBar(float currentTime, float minTime, float maxTime)
        {
            // Before Start has run there is no bar, so the update and the tint are skipped.
            if (_progressBar != null)
            {
                _progressBar.UpdateBar (currentTime, minTime, maxTime,false);
                // This needs a CharacterHandleStaminaWeapon on the same object; red means the attack
                // is interrupted, and any other state resets it to ForegroundColor.
                if(GetComponent<CharacterHandleStaminaWeapon>()._interruptAttack) foregroundImage.color = Color.red;
                else foregroundImage.color = ForegroundColor;
            }
            // Each call restarts the display, so the bar stays shown for the latest duration. An
            // always visible bar stays shown until HideBar.
            if (!AlwaysVisible)
            {
                StopCoroutine(nameof(ShowProgressBar));
                StartCoroutine(nameof(ShowProgressBar), DisplayDurationOnHit);
            }
            else if (_progressBar != null)
            {
                _progressBar.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows (or not) the progress bar for the specified duration
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        protected virtual IEnumerator ShowProgressBar(float duration)
        {
            if (_progressBar == null)
                yield break;
            _progressBar.gameObject.SetActive(true);
            yield return new WaitForSeconds(duration);
            _progressBar.gameObject.SetActive(false);
        }
    }
}
