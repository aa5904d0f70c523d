// Stand-in for the Unity engine's 3D Collision (data only: the stand-in simulates no 3D physics; a test that
// stands for a collision builds the Collision it sends).
namespace UnityEngine
{
    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
    }
}
