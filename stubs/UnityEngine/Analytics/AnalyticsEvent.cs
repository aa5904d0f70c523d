// Stand-in for Unity Analytics' AnalyticsEvent (plain: logs the event instead of sending it).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelComplete(string levelName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics: level_complete " + levelName);
            return AnalyticsResult.Ok;
        }
    }
}
