using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;

public class BoostCounter : MonoBehaviour {
    public SigilType type;
    private Text text;
    private Color _baseColor;
    BoostManager bm;
    CanvasGroup Indicator;
    // Use this for initialization
    void Start () {
        text = GetComponentInChildren<Text>();
        _baseColor = text.color;
        bm = GetComponentInParent<BoostManager>();
        // The indicator is the first CanvasGroup found under the parent, which may be a sibling's.
        Indicator = transform.parent.GetComponentInChildren<CanvasGroup>();
    }
    
    // Update is called once per frame
    void Update () {
        if(GlobalLevelList.Instance == null) return;
        if(!GlobalLevelList.Instance.Boosts.ContainsKey(type))return;
        // The cap of 10 matches the limit checked in BoostManager.OnPointerClick.
        text.text = string.Empty + GlobalLevelList.Instance.Boosts[type] + "/" + GlobalLevelList.MAX_BOOST_POINTS;
        // At the cap the text goes back to its original color, and the indicator is hidden.
        if(GlobalLevelList.Instance.Boosts[type] == GlobalLevelList.MAX_BOOST_POINTS){
            text.color = _baseColor;
            Indicator.alpha = 0;

        } else if (bm.CanPayCost()){
            text.color = Color.green;
            Indicator.alpha = 1;
        } else {
            text.color = Color.red;
            Indicator.alpha = 0;
        }
	}
}
