// Stand-in for the Corgi Engine SoundManager (sound effects, music and ambience at the set volumes, kept across scenes).
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class SoundManager : PersistentSingleton<SoundManager>
    {
        [Range(0, 1)] public float MusicVolume = 0.3f;
        [Range(0, 1)] public float SfxVolume = 1f;
        /// Beyond this distance from the first player a sound counts as far (see CloseToPlayer).
        public float HearingDistance = 30f;

        protected AudioSource _backgroundMusic;
        protected AudioSource _previousBackgroundMusic;
        protected AudioSource _ambientSounds;
        protected List<AudioSource> _sfxSources = new List<AudioSource>();

        /// Plays the clip on a new AudioSource at the location; a one-shot source is destroyed when the clip ends.
        public virtual AudioSource PlaySound(AudioClip sfx, Vector3 location, float spatialBlend = 0f, bool loop = false)
        {
            if (sfx == null) return null;
            GameObject temporaryAudioHost = new GameObject("TempAudio");
            temporaryAudioHost.transform.position = location;
            AudioSource audioSource = temporaryAudioHost.AddComponent<AudioSource>();
            audioSource.clip = sfx;
            audioSource.volume = SfxVolume;
            audioSource.spatialBlend = spatialBlend;
            audioSource.loop = loop;
            audioSource.Play();
            _sfxSources.RemoveAll(s => s == null);
            _sfxSources.Add(audioSource);
            if (!loop) Destroy(temporaryAudioHost, sfx.length);
            return audioSource;
        }

        /// Stops a sound started by PlaySound and removes its source.
        public virtual void StopLoopingSound(AudioSource source)
        {
            if (source == null) return;
            source.Stop();
            Destroy(source.gameObject);
        }

        /// Stops the current music and loops the given one at the music volume.
        public virtual void PlayBackgroundMusic(AudioSource musicAudioSource)
        {
            if (_backgroundMusic != null && _backgroundMusic != musicAudioSource)
            {
                _backgroundMusic.Stop();
                _previousBackgroundMusic = _backgroundMusic;
            }
            _backgroundMusic = musicAudioSource;
            _backgroundMusic.volume = MusicVolume;
            _backgroundMusic.loop = true;
            _backgroundMusic.Play();
        }

        /// Goes back to the music that played before the last PlayBackgroundMusic (after a boss fight).
        public virtual void PlayPreviousBackgroundMusic()
        {
            if (_previousBackgroundMusic != null) PlayBackgroundMusic(_previousBackgroundMusic);
        }

        public virtual void PlayAmbientalSounds(AudioSource ambientAudioSource)
        {
            if (_ambientSounds != null && _ambientSounds != ambientAudioSource) _ambientSounds.Stop();
            _ambientSounds = ambientAudioSource;
            _ambientSounds.volume = SfxVolume;
            _ambientSounds.loop = true;
            _ambientSounds.Play();
        }

        /// True when the first player is within HearingDistance of the position (or there is no player).
        public virtual bool CloseToPlayer(Vector3 position)
        {
            List<Character> players = LevelManager.Instance.Players;
            if (players.Count == 0) return true;
            return Vector3.Distance(players[0].transform.position, position) <= HearingDistance;
        }

        /// Applies SfxVolume to the playing sound effects and the ambience.
        public virtual void ApplySoundSettings()
        {
            _sfxSources.RemoveAll(s => s == null);
            foreach (AudioSource source in _sfxSources) source.volume = SfxVolume;
            if (_ambientSounds != null) _ambientSounds.volume = SfxVolume;
        }

        /// Applies MusicVolume to the music.
        public virtual void ApplyMusicSettings()
        {
            if (_backgroundMusic != null) _backgroundMusic.volume = MusicVolume;
        }
    }
}
