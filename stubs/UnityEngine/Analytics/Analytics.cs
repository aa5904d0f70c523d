// Stand-in for the Unity engine's UnityEngine.Analytics namespace (AnalyticsEvent is in its own file).
namespace UnityEngine.Analytics
{
}
