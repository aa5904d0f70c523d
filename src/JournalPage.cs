/*
 * Serializable journal entry; the copy constructor copies each field and shares the same visuals
 * GameObject reference.
 */
using System;
using UnityEngine;

[Serializable]
public class JournalPage
{
	public string name;
	public string description;
	public GameObject visuals;
	public bool isUnlocked;

	public JournalPage()
	{
		
	}

	public JournalPage(JournalPage other)
	{
		this.name = other.name;
		this.description = other.description;
		this.visuals = other.visuals;
		this.isUnlocked = other.isUnlocked;
	}
}
