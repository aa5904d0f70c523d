// Stand-in for the Unity engine's Camera (plain: its field of view kept as data, nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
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
    }
}
