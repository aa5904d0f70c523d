// Stand-in for MoreMountains.Tools' MMDebug: casts that would also draw debug lines, and timed logs.
using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>
    /// Colour and drawGizmo are ignored and DrawGizmoRectangle draws nothing, while MMTools draws
    /// these as debug lines.
    /// </summary>
    public static class MMDebug
    {
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false)
        {
            return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, Vector2 direction, float length, LayerMask mask, Color color, bool drawGizmo = false)
        {
            return Physics2D.BoxCast(origin, size, 0f, direction, length, mask);
        }

        public static void DebugLogTime(object message)
        {
            Debug.Log("[" + Time.time.ToString("0.00") + "] " + message);
        }

        public static void DrawGizmoRectangle(Vector2 center, Vector2 size, Color color) { }
    }
}
