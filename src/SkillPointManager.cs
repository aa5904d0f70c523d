/*
 * Handles one skill slot in the skill screen. A left click raises the skill by one if its sigil
 * costs can be paid and it is below MAX_SKILL_POINTS, taking the sigils from
 * GlobalLevelList.Sigils. A right click lowers it by one and gives the sigils back. Each change
 * saves through GlobalLevelList.SaveGame and plays a sound at the first player. Hovering shows the
 * skill's tooltip, the cost panel and the sigil icon of the first cost entry. SkillPointCounter
 * calls CanPayCost to colour its label.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillPointManager : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject TooltipBox;
    public Text tooltip; // The tooltip to display.

    public string skill;
    
    /// <summary>
    /// Each entry asks for amount sigils of one colour per point. SkillCost[0] must exist for the
    /// hover icon.
    /// </summary>
    [SerializeField] public List<SkillCost> SkillCost;

    public Sprite RedSigil;
    public Sprite BlueSigil;
    public Sprite YellowSigil;
    public Sprite WhiteSigil;

    public Image ImgSigilCost;

    public GameObject CostGO;

    public AudioClip Sfx;
    public AudioClip SfxRemove;

    // Start is called before the first frame update
    void Start()
    {
        if(GlobalLevelList.Instance == null){
            new GlobalLevelList();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Every entry must be covered; for example, a cost of 2 Red against 1 Red returns false. Two
    /// entries of the same colour are each checked against the full count, not against their sum.
    /// An empty list returns true.
    /// </summary>
    public bool CanPayCost(){
        foreach (var itemCost in SkillCost){
            if (GlobalLevelList.Instance.Sigils[itemCost.type] < itemCost.amount){
                return false;
            }
        }
        return true;
    
    }
    /// <summary>
    /// PayCost has no check of its own because the click handler calls CanPayCost first.
    /// RetrieveCost adds back the same amounts, so a left click followed by a right click leaves
    /// the sigil counts unchanged.
    /// </summary>
    public void PayCost(){
        foreach (var itemCost in SkillCost){
            GlobalLevelList.Instance.Sigils[itemCost.type] = GlobalLevelList.Instance.Sigils[itemCost.type] - itemCost.amount;
        }
    }
    public void RetrieveCost(){
        foreach (var itemCost in SkillCost){
            GlobalLevelList.Instance.Sigils[itemCost.type] = GlobalLevelList.Instance.Sigils[itemCost.type] + itemCost.amount;
        }
    }

    public void OnPointerClick(PointerEventData eventData){
        if(eventData.button == PointerEventData.InputButton.Left){
            if(CanPayCost() && GlobalLevelList.Instance.skills[skill] < GlobalLevelList.MAX_SKILL_POINTS){
                GlobalLevelList.Instance.skills[skill] = GlobalLevelList.Instance.skills[skill] + 1;
                PayCost();
                        if (Sfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, Singleton<LevelManager>.Instance.Players[0].transform.position); }
                GlobalLevelList.Instance.SaveGame();
            }
            // The armor refresh runs after every left click, whether or not a point was added, and
            // updates the player's health bar outside the 3DMenu scene.
            if(skill == "armor"){
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "3DMenu"){
                    Singleton<LevelManager>.Instance.Players[0].GetComponent<Health>().UpdateHealthBar();
                }
            }
        }

        if(eventData.button == PointerEventData.InputButton.Right){
            // Removing stops at zero.
            if(GlobalLevelList.Instance.skills[skill] > 0){
                GlobalLevelList.Instance.skills[skill] = GlobalLevelList.Instance.skills[skill] - 1;
                RetrieveCost();
                GlobalLevelList.Instance.SaveGame();
                if (SfxRemove != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(SfxRemove, Singleton<LevelManager>.Instance.Players[0].transform.position); }
            }
            if(skill == "armor"){
                // Right click skips the health bar in "3DMenu", like left click.
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "3DMenu"){
                    Singleton<LevelManager>.Instance.Players[0].GetComponent<Health>().UpdateHealthBar();
                }
            }
        }
    }

	public void OnPointerEnter(PointerEventData eventData)
    {
        TooltipBox.SetActive(true);
        CostGO.SetActive(true);
            switch(skill){
                case "mace":
                    tooltip.text = "Increase your mace's attack damage by 5% per point.";
                    break;
                case "shield":
                    tooltip.text = "Reduces the stamina consumption when you block attacks with your shield by 5% per point.";
                    break;
                case "roll":
                    tooltip.text = "Decreases the stamina cost of your roll by 3% per point.";
                    break;
                case "maceStun":
                    tooltip.text = "Increase your chance to critically hit by 1% per point.";
                    break;
                case "stamina":
                    tooltip.text = "Increase your stamina regeneration rate by 3% per point.";
                    break;
                case "armor":
                    tooltip.text = "Increase your health by 50 per point.";
                    break;
                case "abilities":
                    tooltip.text = "Increase the efficiency of your abilities per point: \nInspiring Prayer - +5% damage boost \nHealing Prayer - +7% healing \nSmite - +7% damage \nRighteous Blow - +7% stun duration";
                    break;
                case "conviction":
                    tooltip.text = "Increase your conviction generation on hit by 4% per point.";
                    break;
                }
            // The click hint is appended after the switch for every skill.
            tooltip.text += "\nLeft/Right Click to assign/remove a point";
            
            ShowSigilCostIcon(SkillCost[0].type);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipBox.SetActive(false);
    }

	/// <summary>
	/// Chooses the icon by colour. Any other value leaves the previous sprite.
	/// </summary>
	private void ShowSigilCostIcon(SigilType type) {
		if (type == SigilType.Red) { ImgSigilCost.sprite = RedSigil; }
		if (type == SigilType.Yellow) { ImgSigilCost.sprite = YellowSigil; }
		if (type == SigilType.Blue) { ImgSigilCost.sprite = BlueSigil; }
		if (type == SigilType.White) { ImgSigilCost.sprite = WhiteSigil; }
	}
}
