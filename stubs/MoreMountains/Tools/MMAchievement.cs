// Stand-in for the MoreMountains.Tools achievement types (an achievement, its kind and its unlock event).
namespace MoreMountains.Tools
{
    public enum AchievementTypes { Simple, Progress }

    public class MMAchievement
    {
        public string AchievementID;
        public string Title;
        public string Description;
        public AchievementTypes AchievementType;
        public int ProgressTarget;
        public int ProgressCurrent;
        public bool UnlockedStatus;

        /// Unlocks it once and announces it with an MMAchievementUnlockedEvent.
        public virtual void UnlockAchievement()
        {
            if (UnlockedStatus) return;
            UnlockedStatus = true;
            MMAchievementUnlockedEvent.Trigger(this);
        }

        /// Adds progress; reaching the target unlocks it.
        public virtual void AddProgress(int newProgress)
        {
            if (UnlockedStatus) return;
            ProgressCurrent += newProgress;
            if (ProgressCurrent >= ProgressTarget) UnlockAchievement();
        }
    }

    public struct MMAchievementUnlockedEvent
    {
        public MMAchievement Achievement;

        public static void Trigger(MMAchievement achievement)
        {
            MMEventManager.TriggerEvent(new MMAchievementUnlockedEvent { Achievement = achievement });
        }
    }
}
