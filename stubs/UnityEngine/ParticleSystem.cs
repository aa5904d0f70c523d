// Stand-in for the Unity engine's ParticleSystem (plain: play state only, nothing is emitted).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool _playing;

        public bool isPlaying => _playing;

        public void Play(bool withChildren = true)
        {
            _playing = true;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>()) child._playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            _playing = false;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>()) child._playing = false;
        }
    }
}
