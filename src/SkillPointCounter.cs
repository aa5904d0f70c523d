/*
 * Updates a Text label every frame from GlobalLevelList. The first set flag chooses what it shows:
 * sigil count, shard count, spendable gold, total deaths, or otherwise the level of skill out of
 * MAX_SKILL_POINTS. In skill mode the level is green when the SkillPointManager in its parents can
 * pay the next point, red when it cannot, and the base colour at the maximum. A sibling
 * CanvasGroup indicator is shown in the green case and hidden in the red case.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPointCounter : MonoBehaviour
{
    public bool SigilCounter;
    public bool ShardCounter;
    public bool GoldCounter;
    public bool DeathCounter;

    public SigilType type;
    public string skill;

    private CanvasGroup Indicator;

    private Text text;
    private Color _baseColor;
    private SkillPointManager spm;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponentInChildren<Text>();
        _baseColor = text.color;
        spm = GetComponentInParent<SkillPointManager>();

        Indicator = transform.parent.GetComponentInChildren<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GlobalLevelList.Instance == null){ return; }

        if(SigilCounter){
            text.text = ""+GlobalLevelList.Instance.Sigils[type];
        } else if(ShardCounter){
            text.text = ""+GlobalLevelList.Instance.Shards[type];
        } else if(GoldCounter){
            // Gold shown is currency minus unsavedCurrency; for example, 500 and 120 give 380.
            text.text = ""+(GlobalLevelList.Instance.currency - GlobalLevelList.Instance.unsavedCurrency);
        }
        else if(DeathCounter){
            text.text = "Total Deaths: " + GlobalLevelList.Instance.TotalDeathCount;
        } else {
            if (!GlobalLevelList.Instance.skills.ContainsKey(skill))
            {
                return;
            }
            text.text = ""+GlobalLevelList.Instance.skills[skill] + "/" + GlobalLevelList.MAX_SKILL_POINTS;
            // At the maximum the indicator alpha is left as it was.
            if(GlobalLevelList.Instance.skills[skill] == GlobalLevelList.MAX_SKILL_POINTS){
                text.color = _baseColor;
            } else if (spm.CanPayCost()){
                text.color = Color.green;
                Indicator.alpha = 1;
            } else {
                text.color = Color.red;
                Indicator.alpha = 0;
            }
        }
    }
}
