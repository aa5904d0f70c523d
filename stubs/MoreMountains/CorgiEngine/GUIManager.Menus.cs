// Stand-in for the Corgi Engine GUIManager: the menus' panels (settings, key bindings, shop, skills, lore) and the tooltip.
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine
{
    public partial class GUIManager
    {
        [Header("Menus")]
        public GameObject SettingsPanel;
        public GameObject KeybindingsPanel;
        public GameObject ShopOverlay;
        public GameObject SkillOverlay;
        /// The large lore reader (holds the LorePanelManager).
        public GameObject LorePanelBig;
        public LoreIconHighlight LIH;
        public GameObject TooltipBox;
        public Text tTooltip;

        public virtual void ToggleLorePanelBig()
        {
            LorePanelBig.SetActive(!LorePanelBig.activeSelf);
        }

        public virtual void HighlightLoreIcon()
        {
            LIH.Highlight();
        }

        public virtual void ShowTooltip()
        {
            TooltipBox.SetActive(true);
        }

        public virtual void HideTooltip()
        {
            TooltipBox.SetActive(false);
        }

        public virtual void ShowShopText()
        {
            ShowPressKeyText("open the shop");
        }

        /// Opens the shop overlay (its ShopManager commits the trial's gold and shards), or closes it.
        public virtual void ToggleShop()
        {
            ShopOverlay.SetActive(!ShopOverlay.activeSelf);
        }
    }
}
