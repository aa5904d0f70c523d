using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Adds quit and scene-loading entry points for UI buttons on top of LevelSelector.
	/// </summary>
	public class LevelSelectorExtended : LevelSelector
	{
		public void Start()
		{
			// The selector starts hidden and only shows once something else activates it.
			this.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Quits the game.
		/// </summary>
		public void QuitGame()
		{
			Application.Quit();
		}
		
		/// <summary>
		/// Loads the level the LevelManager has stored as its current level
		/// </summary>
		public void GoToCurrentLevel()
		{
			LevelManager.Instance.GotoLevel(LevelManager.Instance.CurrentLevel);
		}
		
		/// <summary>
		/// Loads a new level whose name you'll pass as a parameter
		/// </summary>
		/// <param name="levelName">the name of the level to load</param>
		public void GoToLevel(string levelName)
		{
			LevelManager.Instance.GotoLevel(levelName);
		}
		
		/// <summary>
		/// Goes to the scene of the level passed as a parameter
		/// </summary>
		/// <param name="level">the level to load</param>
		public void StartTrial(Level level)
		{
			LevelManager.Instance.GotoLevel (level.sceneName);
		}

	}
}
