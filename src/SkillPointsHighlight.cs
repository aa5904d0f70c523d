/*
 * Switches an Image to its highlight sprite and shows a spinner while at least one sigil colour
 * has a sigil available and one of that colour's two skills is below MAX_SKILL_POINTS. Otherwise
 * it shows the normal sprite and hides the spinner.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPointsHighlight : MonoBehaviour{
    public Sprite normal;
    public Sprite highlight;

    private Image _image;
    public GameObject spinner;

    private void Start() {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Red pairs with mace and maceStun, Blue with armor and shield, Yellow with conviction and
        // abilities, and White with stamina and roll. Because && binds tighter than ||, each
        // colour is tested as its own group.
        if(GlobalLevelList.Instance.Sigils[SigilType.Red] > 0 && (GlobalLevelList.Instance.skills["mace"] < GlobalLevelList.MAX_SKILL_POINTS || GlobalLevelList.Instance.skills["maceStun"] < GlobalLevelList.MAX_SKILL_POINTS) 
        || GlobalLevelList.Instance.Sigils[SigilType.Blue] > 0 && (GlobalLevelList.Instance.skills["armor"] < GlobalLevelList.MAX_SKILL_POINTS || GlobalLevelList.Instance.skills["shield"] < GlobalLevelList.MAX_SKILL_POINTS)
        || GlobalLevelList.Instance.Sigils[SigilType.Yellow] > 0 && (GlobalLevelList.Instance.skills["conviction"] < GlobalLevelList.MAX_SKILL_POINTS || GlobalLevelList.Instance.skills["abilities"] < GlobalLevelList.MAX_SKILL_POINTS) 
        || GlobalLevelList.Instance.Sigils[SigilType.White] > 0 && (GlobalLevelList.Instance.skills["stamina"] < GlobalLevelList.MAX_SKILL_POINTS || GlobalLevelList.Instance.skills["roll"] < GlobalLevelList.MAX_SKILL_POINTS)){
            
            _image.sprite = highlight;
            spinner.SetActive(true);
        } else {
            _image.sprite = normal;
            spinner.SetActive(false);
        }
    }
}
