using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highlights the skills button while any colour has sigils and one of its two skills is below 10.
/// </summary>
public class SkillPointsHighlight : MonoBehaviour{
    public Sprite normal;
    public Sprite highlight;

    private Image _image;
    public GameObject spinner;

    /// <summary>
    /// The highlight check runs every frame and reads Instance and the skill keys without checking
    /// for null or missing keys.
    /// </summary>
    private void Start() {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GlobalLevelList.Instance.Sigils[SigilType.Red] > 0 && (GlobalLevelList.Instance.skills["mace"] < 10 || GlobalLevelList.Instance.skills["maceStun"] < 10) 
        || GlobalLevelList.Instance.Sigils[SigilType.Blue] > 0 && (GlobalLevelList.Instance.skills["armor"] < 10 || GlobalLevelList.Instance.skills["shield"] < 10)
        || GlobalLevelList.Instance.Sigils[SigilType.Yellow] > 0 && (GlobalLevelList.Instance.skills["conviction"] < 10 || GlobalLevelList.Instance.skills["abilities"] < 10) 
        || GlobalLevelList.Instance.Sigils[SigilType.White] > 0 && (GlobalLevelList.Instance.skills["stamina"] < 10 || GlobalLevelList.Instance.skills["roll"] < 10)){
            
            _image.sprite = highlight;
            spinner.SetActive(true);
        } else {
            _image.sprite = normal;
            spinner.SetActive(false);
        }
    }
}
