// Stand-in for the Corgi Engine's FallingPlatform (plain: falls a while after the player stands on it, respawns later).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class FallingPlatform : MonoBehaviour
    {
        public float TimeBeforeFall = 2f;
        public float FallSpeed = 2f;
        /// Seconds after the fall starts before Respawn puts the platform back.
        public float RespawnDelay = 3f;

        protected Vector3 _initialPosition;
        protected bool _playerOn;
        protected bool _falling;
        protected float _timer;

        protected virtual void Start()
        {
            _initialPosition = transform.position;
            _timer = TimeBeforeFall;
            CollectedUpdateManager.Instance.platforms.Add(this);
        }

        protected virtual void Update()
        {
            if (_falling)
            {
                transform.position += Vector3.down * FallSpeed * Time.deltaTime;
                _timer -= Time.deltaTime;
            }
            else if (_playerOn)
            {
                _timer -= Time.deltaTime;
                if (_timer <= 0f)
                {
                    _falling = true;
                    _timer = RespawnDelay;
                }
            }
        }

        /// Called every frame by CollectedUpdateManager; puts a fallen platform back once its delay is out.
        public virtual void Respawn()
        {
            if (!_falling || _timer > 0f)
                return;
            _falling = false;
            _playerOn = false;
            _timer = TimeBeforeFall;
            transform.position = _initialPosition;
        }

        protected virtual void OnTriggerStay2D(Collider2D collider)
        {
            Character character = collider.GetComponent<Character>();
            if (character != null && character.CharacterType == Character.CharacterTypes.Player)
                _playerOn = true;
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.GetComponent<Character>() != null)
                _playerOn = false;
        }

        protected virtual void OnDestroy()
        {
            if (CollectedUpdateManager.Instance != null)
                CollectedUpdateManager.Instance.platforms.Remove(this);
        }
    }
}
