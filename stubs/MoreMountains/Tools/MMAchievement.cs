// Stand-in for the MoreMountains.Tools achievement types (an achievement and its unlock event).
namespace MoreMountains.Tools
{
    public class MMAchievement
    {
        public string AchievementID;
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
