using UnityEngine;
using UnityEngine.UI;

public class GemstoneManager : MonoBehaviour
{
    public Gemstone gem;

    private Image img;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the icon follows collected gems without needing an event.
        if (GlobalLevelList.Instance == null) return;

        if(GlobalLevelList.Instance.gemstones.Contains(gem))
        {
            img.enabled = true;
        }
        else
        {
            img.enabled = false;
        }
    }
}
