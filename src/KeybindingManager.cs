/*
 * Relays key changes from one binding field to every subscribed field, and handles the reset and
 * save buttons. A reset restores InputManager's buttons, broadcasts so every field refreshes its
 * text, and saves the game.
 */
using UnityEngine;
using System;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class KeybindingManager : MonoBehaviour
{
	public Action<string, KeyCode> UpdatedKeyCB;

	void Start()
	{
	}


	// Update is called once per frame
	void Update()
	{
	}

	public void CheckForConflicts(string caller, KeyCode code)
	{
		if(UpdatedKeyCB != null)
			UpdatedKeyCB(caller, code);
	}

	public void ResetToDefault()
	{
		Singleton<InputManager>.Instance.ResetButtons();
		if(UpdatedKeyCB != null)
			UpdatedKeyCB("none", KeyCode.None);
		GlobalLevelList.Instance.SaveGame();
	}

	public void SaveKeyBindings()
	{
		GlobalLevelList.Instance.SaveKeybindings();
		
		GlobalLevelList.Instance.SaveGame();
		Singleton<GUIManager>.Instance.KeybindingsPanel.SetActive(false);
		Singleton<GUIManager>.Instance.SettingsPanel.SetActive(true);
	}
}
