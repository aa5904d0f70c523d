// Stand-in for the music kit's audioFader (cross-fades clips on its object's AudioSource).
using UnityEngine;

public class audioFader : MonoBehaviour
{
    /// <summary>Seconds for a fade out or in.</summary>
    public float fadeTime = 1f;

    private AudioSource source;
    private AudioClip next;
    private float nextVolume;
    private bool nextLoop;
    private float targetVolume;

    /// <summary>The clip playing, or the one a fade is bringing in.</summary>
    public AudioClip Clip
    {
        get { return next != null ? next : source.clip; }
    }

    public bool IsPlaying
    {
        get { return next != null || source.isPlaying; }
    }

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        if (source == null)
            source = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>Fades the current clip out, then plays clip and fades it in to volume.</summary>
    public void Fade(AudioClip clip, float volume, bool loop)
    {
        next = clip;
        nextVolume = volume;
        nextLoop = loop;
    }

    private void Update()
    {
        if (next != null)
        {
            if (source.isPlaying && source.volume > 0f)
            {
                source.volume = Mathf.MoveTowards(source.volume, 0f, Time.deltaTime / fadeTime);
                return;
            }
            source.Stop();
            source.clip = next;
            source.loop = nextLoop;
            source.volume = 0f;
            source.Play();
            targetVolume = nextVolume;
            next = null;
        }
        source.volume = Mathf.MoveTowards(source.volume, targetVolume, Time.deltaTime / fadeTime);
    }
}
