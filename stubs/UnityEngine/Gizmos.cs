// Stand-in for the Unity engine's Gizmos (editor scene-view drawing; a running game draws none, so these only keep the colour).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
