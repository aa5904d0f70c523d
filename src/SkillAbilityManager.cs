/*
 * Drives one ability icon in the skill screen. Each frame it sums the points invested in the two
 * skills of its sigil colour, shows a matching 0 to 4 point sprite, and marks the ability unlocked
 * or locked in GlobalLevelList.AbilityUnlocked. Hovering shows a tooltip for the ability named by
 * skill and hides the cost panel. The skills dictionary must hold the keys for the chosen colour,
 * because Update indexes them directly.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillAbilityManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject TooltipBox;
    public Text tooltip; // The tooltip to display.

    public string skill;
    
    public SigilType type;

    public Sprite Points0;
    public Sprite Points1;
    public Sprite Points2;
    public Sprite Points3;
    public Sprite Points4;

    public Image ImgSigilCost;

    public Sprite ActiveAbility;
    public Image InactiveAbility;
    /// <summary>
    /// Sprite the InactiveAbility image starts with, saved in Start so ShowIcon can put it back
    /// when the ability locks again.
    /// </summary>
    private Sprite _inactive;

    public GameObject CostGO;
    /// <summary>
    /// Sum of two skill levels for the chosen colour, recomputed every frame. For a colour that
    /// Update does not check, it stays 0.
    /// </summary>
    private int investedPoints;

    public AudioClip Sfx;

    // Start is called before the first frame update
    void Start()
    {
        // The constructor assigns Instance.
        if(GlobalLevelList.Instance == null){
            new GlobalLevelList();
        }
        _inactive = InactiveAbility.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        if(type == SigilType.Red){
            // Red counts mace and maceStun. For example, levels 3 and 2 give 5, which ShowIcon
            // treats as the full four-point state.
            investedPoints = GlobalLevelList.Instance.skills["mace"] + GlobalLevelList.Instance.skills["maceStun"];
        }
        if(type == SigilType.Blue){
            investedPoints = GlobalLevelList.Instance.skills["armor"] + GlobalLevelList.Instance.skills["shield"];
        }
        if(type == SigilType.Yellow){
        investedPoints = GlobalLevelList.Instance.skills["conviction"] + GlobalLevelList.Instance.skills["abilities"];
        }
        if(type == SigilType.White){
        investedPoints = GlobalLevelList.Instance.skills["roll"] + GlobalLevelList.Instance.skills["stamina"];
        }

        ShowIcon();
    }

	public void OnPointerEnter(PointerEventData eventData)
    {
        TooltipBox.SetActive(true);
        CostGO.SetActive(false);

        // A skill name with no case leaves the previous tooltip text.
        switch(skill){
                case "inspiring":
                    tooltip.text = "Inspiring Prayer - An ability that increases your attack damage by 50% for 10 seconds.\nRequires at least 4 <color=white>white</color> sigils to be invested in skills.";
                    break;
                case "slam":
                    tooltip.text = "Righteous Blow - An ability that stuns all enemies in front of you for 3 seconds.\nRequires at least 4 <color=blue>blue</color> sigils to be invested in skills.";
                    break;
                case "smite":
                    tooltip.text = "Smite - An ability that causes massive damage to all enemies in front of you.\nRequires at least 4 <color=red>red</color> sigils to be invested in skills.";
                    break;
                case "heal":
                    tooltip.text = "Healing Prayer - An ability that heals you for 10% of your maximum health every second for 3 seconds.\nRequires at least 4 <color=yellow>yellow</color> sigils to be invested in skills.";
                    break;
                }
            
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipBox.SetActive(false);
    }

    private void ShowIcon(){
        // Values above 4 also take the Points4 sprite. A negative value matches no branch and
        // leaves the sprite as it was.
        if(investedPoints == 0){
            ImgSigilCost.sprite = Points0;
        } else if(investedPoints == 1){
            ImgSigilCost.sprite = Points1;
        } else if(investedPoints == 2){
            ImgSigilCost.sprite = Points2;
        } else if(investedPoints == 3){
            ImgSigilCost.sprite = Points3;
        } else if(investedPoints >= 4){
            ImgSigilCost.sprite = Points4;
            InactiveAbility.sprite = ActiveAbility;
        }

        // The unlock sound plays only on the frame the flag changes from false to true, so it is
        // not repeated every frame. Indexes 0 to 3 belong to White, Yellow, Blue and Red.
        if(investedPoints >= 4){
            if(type == SigilType.Red){
                if(!GlobalLevelList.Instance.AbilityUnlocked[3]){
                    // The sound is placed at the first entry of LevelManager.Players, so a
                    // LevelManager with at least one player must exist when a colour unlocks with
                    // Sfx set.
                    if (Sfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, Singleton<LevelManager>.Instance.Players[0].transform.position); }
                    GlobalLevelList.Instance.AbilityUnlocked[3] = true;
                }
            }
            if(type == SigilType.White){
                if(!GlobalLevelList.Instance.AbilityUnlocked[0]){
                    if (Sfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, Singleton<LevelManager>.Instance.Players[0].transform.position); }
                    GlobalLevelList.Instance.AbilityUnlocked[0] = true;
                }
            }
            if(type == SigilType.Blue){
                if(!GlobalLevelList.Instance.AbilityUnlocked[2]){
                    if (Sfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, Singleton<LevelManager>.Instance.Players[0].transform.position); }
                    GlobalLevelList.Instance.AbilityUnlocked[2] = true;
                }
            }
            if(type == SigilType.Yellow){
                if(!GlobalLevelList.Instance.AbilityUnlocked[1]){
                    if (Sfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, Singleton<LevelManager>.Instance.Players[0].transform.position); }
                    GlobalLevelList.Instance.AbilityUnlocked[1] = true;
                }
            }
        } else {
            // Below four points the ability is relocked every frame and the saved inactive sprite
            // is restored, with no sound.
            if(type == SigilType.Red){
                GlobalLevelList.Instance.AbilityUnlocked[3] = false;
            }
            if(type == SigilType.White){
                GlobalLevelList.Instance.AbilityUnlocked[0] = false;
            }
            if(type == SigilType.Blue){
                GlobalLevelList.Instance.AbilityUnlocked[2] = false;
            }
            if(type == SigilType.Yellow){
                GlobalLevelList.Instance.AbilityUnlocked[1] = false;
            }
            InactiveAbility.sprite = _inactive;
        }
     }
}
