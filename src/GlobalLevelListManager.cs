/*
 * Prepares the level list and journal for the menu scene when it wakes. It ensures the shared
 * GlobalLevelList exists and loads the save. It builds levels from the inspector's trial list when
 * loading fails or leaves fewer than 10 levels, then sorts them by LevelID. The menu page is set
 * to the last unlocked level rounded down to an even index. Journal pages, trial pages, the menu
 * switcher and the page turner are then initialised.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;

// Works with the GlobalLevelList class
public class GlobalLevelListManager : MonoBehaviour
{
	public List<TrialInfo> InfoTrials;
	public List<TrialInfo> InfoTrialsDemo;
	
	public GameObject[] TrialPages;
	public GameObject[] JournalPages;
	public MenuSwitchCategory menuSwitcher;
	public MenuTurnPage menuTurnPage;
	
	public static GlobalLevelListManager Instance;
	public bool DEMO = false;

	public bool SteamVersion;
	
	
	void Awake()
	{
		Debug.Log("Building GlobalLevelListClass");
		Instance = this;
		
		// In demo mode the demo trial list replaces the full one before any level list is built
		// from it.
		if(DEMO)
		{
			InfoTrials = new List<TrialInfo>(InfoTrialsDemo);
		}

		if (GlobalLevelList.Instance == null)
		{
			new GlobalLevelList();
		}
		
		GlobalLevelList.Instance.SteamVersion = SteamVersion;
		
		if(SteamVersion && SteamStatsAndAchievements.Instance == null)
		{
			new SteamStatsAndAchievements();
		}

		// The GlobalLevelList constructor already tries a load through Reset; this call repeats it
		// for an instance that existed before this scene woke.
		GlobalLevelList.Instance.TryLoadGame();

		if (!GlobalLevelList.Instance.SuccessfulLoad)
		{
			BuildLevelList();
		}

		JournalPages = GameObject.FindGameObjectsWithTag("JournalPage");
		for (int i = 0; i < JournalPages.Length; i++)
		{
			JournalPages[i].GetComponent<JournalPageBehaviour>().Initialization();
		}

		// This also replaces a successfully loaded list of under 10 levels, discarding its unlock
		// flags.
		if (GlobalLevelList.Instance.LevelList == null || GlobalLevelList.Instance.LevelList.Count < 10)
		{
			Debug.Log("There was no level list even though we had a saved game");
			BuildLevelList();
		}

		GlobalLevelList.Instance.LevelList = GlobalLevelList.Instance.LevelList.OrderBy(ll => ll.LevelID).ToList();
		int currId = 0;

		for (int i = 0; i < GlobalLevelList.Instance.LevelList.Count; i++)
		{
			if (GlobalLevelList.Instance.LevelList[i].isUnlocked)
			{
				currId = i;
			}
		}

		for (int i = 0; i < TrialPages.Length; i++)
		{
			TrialPages[i].GetComponent<LevelBehaviour>().Initialization();
		}
		
		// Example: last unlocked index 7 gives menu index 6, while index 4 stays 4.
		if (currId % 2 == 0)
		{
			GlobalLevelList.Instance.currentMenuIndex = currId;
		}
		else
		{
			GlobalLevelList.Instance.currentMenuIndex = currId - 1;
		}
		
		menuSwitcher.Initialization();
		menuTurnPage.Initialization();
	}

	void Update()
	{
		
	}
	
	public void ApplySkillEffects(Character character)
	{


	}
	
	public void BuildLevelList()
	{
		GlobalLevelList.Instance.LevelList = new List<Level>();
		for (int i = 0; i < InfoTrials.Count; i++)
		{
			Level l = new Level();
			l.LevelID = i;
			l.sceneName = InfoTrials[i].TrialName;
			// The last level keeps the Level constructor's nextLevel default.
			if (i < InfoTrials.Count - 1)
			{
				l.nextLevel = InfoTrials[i+1].TrialName;
			}
			if (DEMO || i == 0)
			{
				l.isUnlocked = true;
			}
			else
			{
				l.isUnlocked = false;
			}
			GlobalLevelList.Instance.LevelList.Add(l);
		}
	}
	
	public void ResetLevelList()
	{
		BuildLevelList();
		
		for (int i = 0; i < TrialPages.Length; i++)
		{
			TrialPages[i].GetComponent<LevelBehaviour>().Initialization();
		}
		
		GlobalLevelList.Instance.currentMenuIndex = 0;
		
		menuTurnPage.Initialization();
		
	}

}
