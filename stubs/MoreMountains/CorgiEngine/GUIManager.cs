// Stand-in for the Corgi Engine GUIManager (the in-trial HUD: bars, gold and shard counters, prompts, floating texts).
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine
{
    public partial class GUIManager : Singleton<GUIManager>
    {
        [Header("Bars")]
        public Image HealthBar;
        public Image ShieldBar;
        public Image StaminaBar;
        public Image ConvictionBar;
        [Header("Counters")]
        public Text GoldText;
        /// One text per SigilType, in the enum's order.
        public Text[] ShardTexts;
        [Header("Texts and panels")]
        public Text PressKeyText;
        public Text NotEnoughResourceText;
        public GameObject ThankYouPanel;
        public CanvasGroup BossHUD;
        public Text BossNameText;
        /// Prefab of the rising text (FloatingDamageText with a TextMeshPro).
        public GameObject FloatingDamageText;
        public float FlashDuration = 1f;

        protected float _flashTimeLeft;

        protected virtual void Update()
        {
            if (_flashTimeLeft > 0f)
            {
                _flashTimeLeft -= Time.unscaledDeltaTime;
                if (_flashTimeLeft <= 0f && NotEnoughResourceText != null) NotEnoughResourceText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// playerID is ignored and the single HealthBar is filled. The Corgi Engine's GUIManager
        /// instead updates each health bar whose PlayerID matches.
        /// </summary>
        public virtual void UpdateHealthBar(float currentHealth, float minHealth, float maxHealth, string playerID, float shield = 0f)
        {
            if (HealthBar != null) HealthBar.fillAmount = Fraction(currentHealth, minHealth, maxHealth);
            if (ShieldBar != null) ShieldBar.fillAmount = Fraction(shield, minHealth, maxHealth);
        }

        /// <summary>
        /// Here too playerID is ignored. These jetpack calls show, hide and fill the one
        /// StaminaBar, where the Corgi Engine picks the jetpack bars by PlayerID.
        /// </summary>
        public virtual void SetJetpackBar(bool state, string playerID)
        {
            if (StaminaBar != null) StaminaBar.gameObject.SetActive(state);
        }

        public virtual void UpdateJetpackBar(float currentFuel, float minFuel, float maxFuel, string playerID)
        {
            if (StaminaBar != null) StaminaBar.fillAmount = Fraction(currentFuel, minFuel, maxFuel);
        }

        public virtual void UpdateConviction(float current, float min, float max, string playerID)
        {
            if (ConvictionBar != null) ConvictionBar.fillAmount = Fraction(current, min, max);
        }

        static float Fraction(float value, float min, float max)
        {
            return max > min ? (value - min) / (max - min) : 0f;
        }

        public virtual void SetGold(string gold)
        {
            if (GoldText != null) GoldText.text = gold;
        }

        /// Shows the shards held of each sigil colour.
        public virtual void SetShards()
        {
            if (ShardTexts == null) return;
            for (int i = 0; i < ShardTexts.Length; i++)
                if (ShardTexts[i] != null) ShardTexts[i].text = "" + GlobalLevelList.Instance.Shards[(SigilType)i];
        }

        /// Shows "Press <interact key> to <action>".
        public virtual void ShowPressKeyText(string action)
        {
            if (PressKeyText == null) return;
            PressKeyText.text = "Press " + InputManager.Instance.UseButton.ButtonKeyCode + " to " + action;
            PressKeyText.gameObject.SetActive(true);
        }

        public virtual void HidePressKeyText()
        {
            if (PressKeyText != null) PressKeyText.gameObject.SetActive(false);
        }

        public virtual void FlashNotEnoughResource(string message)
        {
            if (NotEnoughResourceText == null) return;
            NotEnoughResourceText.text = message;
            NotEnoughResourceText.gameObject.SetActive(true);
            _flashTimeLeft = FlashDuration;
        }

        /// Spawns the rising text above the target; a default colour keeps the prefab's.
        public virtual void FloatingText(string text, Transform target, Color color = default(Color))
        {
            if (FloatingDamageText == null) return;
            GameObject floating = Instantiate(FloatingDamageText, target.position, Quaternion.identity);
            TMPro.TextMeshPro label = floating.GetComponent<TMPro.TextMeshPro>();
            label.text = text;
            if (color != default(Color)) label.color = color;
        }

        public virtual void ToggleThankYou()
        {
            if (ThankYouPanel != null) ThankYouPanel.SetActive(!ThankYouPanel.activeSelf);
        }

        public virtual void EnableBossBattle(Health boss, string bossName)
        {
            if (BossHUD != null) BossHUD.alpha = 1f;
            if (BossNameText != null) BossNameText.text = bossName;
        }
    }
}
