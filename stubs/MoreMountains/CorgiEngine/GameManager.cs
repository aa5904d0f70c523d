// Stand-in for the Corgi Engine GameManager (pause state and time scale, kept across scenes).
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class GameManager : PersistentSingleton<GameManager>
    {
        public bool Paused;
        protected float _timeScaleBeforePause = 1f;

        /// Sets the game's time scale.
        public virtual void SetTimeScale(float newTimeScale)
        {
            Time.timeScale = newTimeScale;
        }

        /// Pauses when running (remembering the time scale), unpauses when paused.
        public virtual void Pause()
        {
            if (Paused) UnPause();
            else PauseForSkills();
        }

        /// Pauses for the skill/dialogue panels: time stops, the pause flag is set.
        public virtual void PauseForSkills()
        {
            if (Paused) return;
            _timeScaleBeforePause = Time.timeScale;
            SetTimeScale(0f);
            Paused = true;
        }

        public virtual void UnPause()
        {
            SetTimeScale(_timeScaleBeforePause);
            Paused = false;
        }
    }
}
