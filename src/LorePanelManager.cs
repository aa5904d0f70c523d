/*
 * Pages through the lore texts stored in GlobalLevelList, showing one page and a counter such as
 * 2/5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LorePanelManager : MonoBehaviour
{
	public Text text;
	public Text pageCounter;

	public List<string> LP
	{
		get { return GlobalLevelList.Instance.LorePages; }
		protected set { Debug.Log("You cannot set this variable"); }
	}

	private int index = 0;

    private void OnEnable()
    {
		// Each time the panel is enabled, it opens on the most recently added page.
		index = LP.Count - 1;
		text.text = LP[index];
		pageCounter.text = "" + (index + 1) + "/" + LP.Count;
	}

	public void NextLorePage()
    {
        // Navigation stops at either end instead of wrapping around.
        if (index < LP.Count - 1)
        {
			index = index + 1;
			text.text = LP[index];
			pageCounter.text = "" + (index + 1) + "/" + LP.Count;
        }        
    }

	public void PrevLorePage()
	{
		if (index > 0)
		{
			index = index - 1;
			text.text = LP[index];
			pageCounter.text = "" + (index + 1) + "/" + LP.Count;
		}
	}
}
