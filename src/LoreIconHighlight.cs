/*
 * Each frame, the lore button image is shown only while GlobalLevelList holds at least one lore
 * page. Highlight swaps in the highlight sprite. OnClick restores the normal sprite and toggles
 * the large lore panel.
 */
using UnityEngine;
using UnityEngine.UI;

using MoreMountains.Tools;
using MoreMountains.CorgiEngine;


public class LoreIconHighlight : MonoBehaviour
{
	public Sprite normal;
	public Sprite highlight;

	private Image _image;

    // Start is called before the first frame update
    void Start()
    {
		_image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GlobalLevelList.Instance.LorePages.Count > 0)
        {
			_image.enabled = true;
        }
		else
        {
			_image.enabled = false;
		}
    }


	/// <summary>
	/// Clicks do nothing while the shop or skill overlay is open, or while no pages exist.
	/// </summary>
	public void OnClick()
    {
        if (GUIManager.Instance.ShopOverlay.activeSelf == true)
        {
			return;
        }

		if (GUIManager.Instance.SkillOverlay.activeSelf == true)
		{
			return;
		}


		if (GlobalLevelList.Instance.LorePages.Count < 1)
		{
			return;
		}

		_image.sprite = normal;
		GUIManager.Instance.ToggleLorePanelBig();
	}

	public void Highlight()
    {
		_image.sprite = highlight;
    }

}
