/*
 * Serializable level record whose nextLevel defaults to 3DMenu.
 */
using System;

[Serializable]
public class Level
{
	public string sceneName;
	public int LevelID;
	public bool isUnlocked;
	public string nextLevel;

	public Level()
	{
		nextLevel = "3DMenu";
	}
}
