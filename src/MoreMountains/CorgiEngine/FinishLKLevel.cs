using UnityEngine;
using MoreMountains.CorgiEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using UnityEngine.Analytics;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a button and it will allow you to move to the next level whe the button is pressed.
	/// </summary>
	[AddComponentMenu("Corgi Engine/Spawn/Finish Level")]
	public class FinishLKLevel : ButtonActivated 
	{	
		private string LevelName = "3DMenu";

		/// <summary>
		/// What happens when the button is pressed
		/// </summary>
		public override void TriggerButtonAction()
		{
			GoToNextLevel();
        }

        /// <summary>
        /// Loads the specified next level.
        /// </summary>
        public virtual void GoToNextLevel()
		{
            // Remove unsaved shards and unsaved currency
            for(int i = 0; i < GlobalLevelList.Instance.UnsavedShards.Count; i++)
            {
                GlobalLevelList.Instance.UnsavedShards[(SigilType)i] = 0;
            }

            GlobalLevelList.Instance.unsavedCurrency = 0;

            // Gain untouchable achievement if no hits were taken
            if (LevelManager.Instance.Players [0].gameObject.GetComponent<Health>().PlayerNoHit)
				MMAchievementManager.UnlockAchievement ("untouchable");

			// Progress is saved before the next level is worked out, so the save never includes
			// the CurrentLevel change made below.
			GlobalLevelList.Instance.CompleteLevel ();
            // Save keybindings
			GlobalLevelList.Instance.SaveKeybindings ();
			// Save the game
			GlobalLevelList.Instance.SaveGame();

			if (GlobalLevelList.Instance.CurrentLevel != null) 
				AnalyticsEvent.LevelComplete (GlobalLevelList.Instance.CurrentLevel.sceneName);
			
			// This level always goes to the ending scene, whatever its nextLevel says.
			if (GlobalLevelList.Instance.CurrentLevel != null && GlobalLevelList.Instance.CurrentLevel.sceneName == "The Crossing of Stars")
				LevelName = "End 1";

			else if (GlobalLevelList.Instance == null || GlobalLevelList.Instance.CurrentLevel == null 
				|| GlobalLevelList.Instance.CurrentLevel.nextLevel == null || GlobalLevelList.Instance.CurrentLevel.nextLevel == string.Empty) 
			{
                // Return to Main Menu
                LevelName = "3DMenu";
			}
			else 
			{
				LevelName = GlobalLevelList.Instance.CurrentLevel.nextLevel;
				// Moves CurrentLevel on to the next level so later exits continue along the chain.
				GlobalLevelList.Instance.CurrentLevel = GlobalLevelList.Instance.GetLevel(LevelName);
			}

            // If we're on the Main Menu then show the Thank You UI
			if (LevelName == "3DMenu") 
			{
				GUIManager.Instance.ToggleThankYou ();
			} 
			else if (LevelManager.Instance != null) 
			{
                // Otherwise, go to the next level using the level manager
				LevelManager.Instance.GotoLevel (LevelName);
			} 
			else 
			{
                //Load the level directly
				LoadingSceneManager.LoadScene (LevelName);
			}
		}
	}
}
