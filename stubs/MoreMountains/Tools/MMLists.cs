// Stand-in for the MoreMountains Tools' MMLists helpers (plain, runs the scripts); in CorgiEngine because EruptionManager calls it without a using.
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
    public static class MMLists
    {
        /// Shuffles the list in place (Fisher-Yates, with the engine's Random).
        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
