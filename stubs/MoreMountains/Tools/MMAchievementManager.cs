// Stand-in for the MoreMountains.Tools MMAchievementManager (the shipped achievement list, unlocks, progress and their save).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class MMAchievementManager
    {
        /// Name of the shipped list in Resources (src/Resources/MMAchievements.json).
        public const string AchievementListName = "MMAchievements";
        public const string SaveFileName = "achievements.json";

        public static List<MMAchievement> AchievementsList = new List<MMAchievement>();

        static string SavePath => Path.Combine(Application.persistentDataPath, SaveFileName);

        /// Reads the shipped list: every achievement locked with no progress.
        public static void LoadAchievementList()
        {
            TextAsset list = Resources.Load<TextAsset>(AchievementListName);
            AchievementsList = JsonConvert.DeserializeObject<List<MMAchievement>>(list.text);
        }

        /// Applies the saved unlocks and progress to the list, if a save exists.
        public static void LoadSavedAchievements()
        {
            if (!File.Exists(SavePath)) return;
            List<MMAchievement> saved = JsonConvert.DeserializeObject<List<MMAchievement>>(File.ReadAllText(SavePath));
            foreach (MMAchievement s in saved)
            {
                MMAchievement achievement = AchievementManagerFind(s.AchievementID);
                if (achievement == null) continue;
                achievement.UnlockedStatus = s.UnlockedStatus;
                achievement.ProgressCurrent = s.ProgressCurrent;
            }
        }

        public static void SaveAchievements()
        {
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(AchievementsList));
        }

        /// Unlocks the achievement with this id and saves; an unknown id is logged and ignored.
        public static void UnlockAchievement(string achievementID)
        {
            MMAchievement achievement = AchievementManagerFind(achievementID);
            if (achievement == null) return;
            achievement.UnlockAchievement();
            SaveAchievements();
        }

        /// Adds progress to the achievement with this id (unlocking it at its target) and saves.
        public static void AddProgress(string achievementID, int newProgress)
        {
            MMAchievement achievement = AchievementManagerFind(achievementID);
            if (achievement == null) return;
            achievement.AddProgress(newProgress);
            SaveAchievements();
        }

        static MMAchievement AchievementManagerFind(string achievementID)
        {
            MMAchievement found = AchievementsList.Find(a => a.AchievementID == achievementID);
            if (found == null) Debug.LogWarning("No achievement with the id " + achievementID);
            return found;
        }
    }
}
