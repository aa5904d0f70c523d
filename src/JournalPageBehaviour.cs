using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using System;

[Serializable]
public class JournalPageBehaviour : MonoBehaviour
{

	[Header("Level Specific params")]
	public string pageName;

	[Header("Scene Items")]
	public Text TrialName;
	public Text TrialFlavor;
	public Image img;

	/// <summary>
	/// Registers this page as locked (not yet collected) unless an entry with the same name already
	/// exists, then shows the image only if that entry is unlocked.
	/// </summary>
	public void Initialization()
	{
		JournalPage pageNotCollected = new JournalPage();
		pageNotCollected.name = pageName;
		pageNotCollected.isUnlocked = false;
		bool pageExists = false;

		foreach(JournalPage page in GlobalLevelList.Instance.journalPages)
		{
			if (page.name == pageNotCollected.name)
				pageExists = true;
		}
		if (pageExists ==false)
		{
			GlobalLevelList.Instance.journalPages.Add(pageNotCollected);
		}
		
		// If several entries share the name, the last one decides the image state.
		foreach(JournalPage page in GlobalLevelList.Instance.journalPages)
		{
			if (page.name == pageName)
			{
				if (!page.isUnlocked)
					img.enabled = false;
				else
					img.enabled = true;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	private void OnDisable()
	{
	}
}
