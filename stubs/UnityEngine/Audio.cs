// Stand-in for the Unity engine's AudioClip and AudioSource (plain: the play state follows real time, no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Keeps only a name and length: channels and stream are ignored and no sample data exists,
        /// unlike Unity, which allocates sample storage.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;

        // Unscaled time at which the clip started.
        float _start;
        bool _playing;
        float _oneShotEnd = float.NegativeInfinity;

        bool ClipRunning => _playing && clip != null && (loop || (Time.unscaledTime - _start) * pitch < clip.length);

        public bool isPlaying => isActiveAndEnabled && (ClipRunning || Time.unscaledTime < _oneShotEnd);

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _start = Time.unscaledTime;
        }
        public void Stop() { _playing = false; _oneShotEnd = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            float end = Time.unscaledTime + clip.length / (pitch == 0f ? 1f : pitch);
            if (end > _oneShotEnd) _oneShotEnd = end;
        }
    }
}
