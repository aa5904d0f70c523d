// Stand-in for the Unity engine's AudioClip and AudioSource (plain: play state and position follow real time, no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;

        // Unscaled time at which the clip's position was zero, and the position kept while paused.
        float _start;
        bool _playing, _paused;
        float _pausedAt, _oneShotEnd = float.NegativeInfinity;

        float Elapsed => (_paused ? _pausedAt : Time.unscaledTime - _start) * pitch;
        bool ClipRunning => _playing && clip != null && (loop || Elapsed < clip.length);

        public bool isPlaying => isActiveAndEnabled && ((ClipRunning && !_paused) || Time.unscaledTime < _oneShotEnd);

        public float time
        {
            get
            {
                if (!ClipRunning || clip.length <= 0f) return 0f;
                return loop ? Elapsed % clip.length : Elapsed;
            }
            set { float t = value / (pitch == 0f ? 1f : pitch); _start = Time.unscaledTime - t; _pausedAt = t; }
        }

        public void Play()
        {
            if (clip == null) return;
            _playing = true; _paused = false;
            _start = Time.unscaledTime;
        }
        public void Stop() { _playing = false; _paused = false; _oneShotEnd = float.NegativeInfinity; }
        public void Pause()
        {
            if (!ClipRunning || _paused) return;
            _pausedAt = Time.unscaledTime - _start;
            _paused = true;
        }
        public void UnPause()
        {
            if (!_paused) return;
            _start = Time.unscaledTime - _pausedAt;
            _paused = false;
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float end = Time.unscaledTime + clip.length / (pitch == 0f ? 1f : pitch);
            if (end > _oneShotEnd) _oneShotEnd = end;
        }
    }
}
