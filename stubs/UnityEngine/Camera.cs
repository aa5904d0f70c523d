// Stand-in for the Unity engine's Camera (plain: projection settings and screen/world conversion, nothing is drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    foreach (var camera in go.GetComponents<Camera>())
                        if (camera.enabled) return camera;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Half the view's height at a distance in front of the camera (rotation is ignored).
        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(position.z), halfW = halfH * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / pixelWidth * 2f - 1f) * halfW, c.y + (position.y / pixelHeight * 2f - 1f) * halfH, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float distance = position.z - c.z, halfH = HalfHeight(distance), halfW = halfH * aspect;
            return new Vector3(((position.x - c.x) / halfW + 1f) / 2f * pixelWidth, ((position.y - c.y) / halfH + 1f) / 2f * pixelHeight, distance);
        }
    }
}
