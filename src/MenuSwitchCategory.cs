using UnityEngine;

/// <summary>
/// Switches the level menu between its categories: the trial pages and the journal. Only the open
/// category's panel is shown.
/// </summary>
public class MenuSwitchCategory : MonoBehaviour
{
	public GameObject TrialsCategory;
	public GameObject JournalCategory;
	public bool JournalOpen;

	/// Opens the menu on the trials.
	public void Initialization()
	{
		ShowCategory(false);
	}

	/// Called by the category buttons.
	public void SwitchCategory()
	{
		ShowCategory(!JournalOpen);
	}

	public void ShowCategory(bool journal)
	{
		JournalOpen = journal;
		TrialsCategory.SetActive(!journal);
		JournalCategory.SetActive(journal);
	}
}
