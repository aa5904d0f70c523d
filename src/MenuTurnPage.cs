using UnityEngine;

/// <summary>
/// Turns the pages of the level menu two at a time (a left and a right page). The trial pages show
/// the pair from GlobalLevelList.currentMenuIndex, the journal pages the pair from currentJournalIndex;
/// the buttons turn the open category's pages.
/// </summary>
public class MenuTurnPage : MonoBehaviour
{
	public MenuSwitchCategory menuSwitcher;
	public GameObject NextButton;
	public GameObject PreviousButton;

	/// Shows the trial and journal pairs at the current indices.
	public void Initialization()
	{
		ShowPair(GlobalLevelListManager.Instance.TrialPages, GlobalLevelList.Instance.currentMenuIndex);
		ShowPair(GlobalLevelListManager.Instance.JournalPages, GlobalLevelList.Instance.currentJournalIndex);
		UpdateButtons();
	}

	/// In a trial the journal pages are the ones InTrialJournalManager found.
	public void UpdateVisibleJournalPagesInTrial()
	{
		ShowPair(InTrialJournalManager.Instance.JournalPages, GlobalLevelList.Instance.currentJournalIndex);
		UpdateButtons();
	}

	public void NextPage()
	{
		Turn(2);
	}

	public void PreviousPage()
	{
		Turn(-2);
	}

	/// Moves the open category's index by a pair, staying within its pages.
	void Turn(int step)
	{
		GameObject[] pages = Pages();
		int index = CurrentIndex() + step;
		if (index < 0 || index >= pages.Length)
		{
			return;
		}
		if (JournalShown())
			GlobalLevelList.Instance.currentJournalIndex = index;
		else
			GlobalLevelList.Instance.currentMenuIndex = index;
		ShowPair(pages, index);
		UpdateButtons();
	}

	void ShowPair(GameObject[] pages, int index)
	{
		for (int i = 0; i < pages.Length; i++)
		{
			if (pages[i] != null)
				pages[i].SetActive(i == index || i == index + 1);
		}
	}

	void UpdateButtons()
	{
		int index = CurrentIndex();
		if (PreviousButton != null)
			PreviousButton.SetActive(index > 0);
		if (NextButton != null)
			NextButton.SetActive(index + 2 < Pages().Length);
	}

	bool JournalShown()
	{
		return menuSwitcher == null || menuSwitcher.JournalOpen;
	}

	int CurrentIndex()
	{
		return JournalShown() ? GlobalLevelList.Instance.currentJournalIndex : GlobalLevelList.Instance.currentMenuIndex;
	}

	GameObject[] Pages()
	{
		if (menuSwitcher == null)
			return InTrialJournalManager.Instance.JournalPages;
		return menuSwitcher.JournalOpen ? GlobalLevelListManager.Instance.JournalPages : GlobalLevelListManager.Instance.TrialPages;
	}
}
