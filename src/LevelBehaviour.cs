/*
 * Fills one level-select entry from GlobalLevelListManager's trial list at index TrialID, and
 * copies its unlocked flag from the Level in GlobalLevelList with the same scene name.
 * Initialization, run from Start, sets the texts, nextLevel and the locked or Enter display.
 * StartTrial then uses sceneName and isUnlocked.
 */
using System;
using System.Collections.Generic;	// Required to use Lists.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

[Serializable]
public class LevelBehaviour : MonoBehaviour
{
	[Header("Level Specific params")]
	public int TrialID;

	[ReadOnly]
	public string sceneName;

	public bool isUnlocked;

	[ReadOnly]
	public string nextLevel;

	[Header("Scene Items")]
	public Text TrialName;
	public Text TrialFlavor;
	public GameObject LevelLocked;
	public Text EnterText;


	private void Start()
	{
		Initialization();
	}

	public void Initialization()
	{

		// In demo mode, entries past the end of the demo list are destroyed before anything is
		// read; with three demo trials, TrialID 3 and above are removed.
		if (GlobalLevelListManager.Instance.DEMO && TrialID >= GlobalLevelListManager.Instance.InfoTrialsDemo.Count)

		{
			Destroy(gameObject);
			return;
		}

		sceneName = GlobalLevelListManager.Instance.InfoTrials[TrialID].TrialName;


		TrialName.text = GlobalLevelListManager.Instance.InfoTrials[TrialID].TrialName;
		TrialFlavor.text = GlobalLevelListManager.Instance.InfoTrials[TrialID].TrialDescription;

		if (GlobalLevelListManager.Instance == null)
		{
			Debug.Log("Somehow the Global List Manager is null");
		}

		if(GlobalLevelListManager.Instance.InfoTrials == null)
		{
			Debug.Log("Somehow the Global Trial Info list is null");
		}

		if ((TrialID + 1) < GlobalLevelListManager.Instance.InfoTrials.Count) {
			nextLevel = GlobalLevelListManager.Instance.InfoTrials[TrialID + 1].TrialName;
		}

		// Levels are matched by scene name, and the last match wins. With no match, isUnlocked
		// keeps its inspector value.
		foreach(Level level in GlobalLevelList.Instance.LevelList)
		{
			if (level.sceneName == this.sceneName)
			{
				isUnlocked = level.isUnlocked;
			}
		}

		if (isUnlocked == true)
		{ 
			LevelLocked.SetActive(false);
			EnterText.text = "Enter";

			EnterText.transform.parent.gameObject.SetActive(true);
		}
		else {
			LevelLocked.SetActive(true);
			EnterText.text = string.Empty;
			EnterText.transform.parent.gameObject.SetActive(false);
		}
	}

	public void StartTrial()
	{		
		if(isUnlocked == true)
		{
			// The current level is taken by TrialID as an index into LevelList, not by scene name
			// as in Initialization.
			GlobalLevelList.Instance.CurrentLevel = GlobalLevelList.Instance.LevelList[this.TrialID];
			LevelManager.Instance.GotoLevel(sceneName);
		}
	}
}
