// Stand-in for the Unity engine's ParticleSystem (the scripts only hold references to it; nothing is emitted).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
