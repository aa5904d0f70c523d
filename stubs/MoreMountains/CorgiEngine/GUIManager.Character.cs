// Stand-in for the Corgi Engine GUIManager: the player's HUD prompts (amulet recharger).
namespace MoreMountains.CorgiEngine
{
    public partial class GUIManager
    {
        public virtual void ShowAmuletRechargeText()
        {
            ShowPressKeyText("recharge your amulet");
        }
    }
}
