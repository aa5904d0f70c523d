/*
 * Lets the player spend sigils and currency held in GlobalLevelList.Instance to raise the boost
 * type set in boostType, through pointer events on a UI element. Hovering shows a tooltip and the
 * sigil cost icon. A left click checks CanPayCost and the MAX_BOOST_POINTS cap, then adds a point,
 * pays, plays Sfx and saves the game. BoostCounter also reads CanPayCost to colour its counter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class BoostManager : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler 
{
    public GameObject TooltipBox;
    public Text tooltip;
    public SigilType boostType;
    public Sprite RedSigil;
    public Sprite BlueSigil;
    public Sprite YellowSigil;
    public Sprite WhiteSigil;
    public Image ImgSigilCost;
    public GameObject CostGO;
    public AudioClip Sfx;
    public int goldCost = 200;

    /// <summary>
    /// Creates a GlobalLevelList when none exists, because every other method here reads
    /// GlobalLevelList.Instance.
    /// </summary>
    private void Start(){
        if(GlobalLevelList.Instance == null) new GlobalLevelList();
    }
    void Update () {
	}
    /// <summary>
    /// A point costs two sigils of boostType plus goldCost currency. For example, with 3 sigils and
    /// 150 currency against the default cost of 200, this returns false.
    /// </summary>
    public bool CanPayCost(){
        if(GlobalLevelList.Instance.Sigils[boostType] < 2) return false;
        if(GlobalLevelList.Instance.currency < goldCost) return false;
        return true;
    }
    public void PayCost(){
        GlobalLevelList.Instance.Sigils[boostType]-=2;
        GlobalLevelList.Instance.currency-=goldCost;

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left){
            // The point is added before PayCost takes the sigils and gold, and the game is saved
            // only when a point is actually bought.
            if(CanPayCost() && GlobalLevelList.Instance.Boosts[boostType] < GlobalLevelList.MAX_BOOST_POINTS){
                GlobalLevelList.Instance.Boosts[boostType]++;
                PayCost();
                if(Sfx!= null)SoundManager.Instance.PlaySound(Sfx, LevelManager.Instance.Players[0].transform.position, 0f, false);
                GlobalLevelList.Instance.SaveGame();
            }
            // The health bar refresh runs on any left click on the Blue boost, whether or not a
            // point was bought, and is skipped in the "3DMenu" scene.
            if(boostType == SigilType.Blue){
                if(SceneManager.GetActiveScene().name != "3DMenu")LevelManager.Instance.Players[0].GetComponent<Health>().UpdateHealthBar();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        TooltipBox.SetActive(true);
        CostGO.SetActive(true);
        switch(boostType){
            case (SigilType.Red):{ 
                tooltip.text = "Increase your attack damage by 3 and your critical strike chance by 0.5% per point.";
                break;
            }
            case (SigilType.Blue): {
                tooltip.text = "Increases your health by 20 per point.";
                break;
            }
            case (SigilType.Yellow): {
                tooltip.text = "Increases your maximum conviction by 5 and your conviction generation by 1 per point.";
                break;
            }
            case (SigilType.White): {
                tooltip.text = "Increases your maximum stamina by 5 and your stamina regeneration rate by 2% per point.";
                break;
            }
        }
        // The hint is appended after the switch, so each of the four types ends with the same
        // click instruction.
        tooltip.text+="\nLeft Click to assign a point for the cost indicated below: ";
        ShowSigilCostIcon(boostType);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipBox.SetActive(false);
    }
    private void ShowSigilCostIcon(SigilType type){
        if(type == SigilType.Red)ImgSigilCost.sprite = RedSigil;
        if(type == SigilType.Yellow)ImgSigilCost.sprite = YellowSigil;
        if(type == SigilType.Blue)ImgSigilCost.sprite = BlueSigil;
        if(type == SigilType.White)ImgSigilCost.sprite = WhiteSigil;
    }

}
