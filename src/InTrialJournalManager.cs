/*
 * Inside a trial scene, makes sure GlobalLevelList exists, initialises every object tagged
 * JournalPage, then has the page turner update which journal pages are visible.
 */
using UnityEngine;

public class InTrialJournalManager : MonoBehaviour
{
	public GameObject[] JournalPages;
	public MenuTurnPage menuTurnPage;
	
	public static InTrialJournalManager Instance;

	void Awake()
	{
		Instance = this;
		
		if (GlobalLevelList.Instance == null)
		{
			new GlobalLevelList();
		}
		

		JournalPages = GameObject.FindGameObjectsWithTag("JournalPage");
		for (int i = 0; i < JournalPages.Length; i++)
		{
			JournalPages[i].GetComponent<JournalPageBehaviour>().Initialization();
		}

		menuTurnPage.UpdateVisibleJournalPagesInTrial();
	}
}
