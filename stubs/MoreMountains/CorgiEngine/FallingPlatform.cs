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
            else if (PlayerOnTop())
            {
                _timer -= Time.deltaTime;
                if (_timer <= 0f)
                {
                    _falling = true;
                    _timer = RespawnDelay;
                }
            }
        }

        /// Whether a player's collider touches the platform's top surface.
        protected virtual bool PlayerOnTop()
        {
            Bounds bounds = GetComponent<Collider2D>().bounds;
            Vector2 top = new Vector2(bounds.center.x, bounds.max.y + 0.05f);
            foreach (Collider2D hit in Physics2D.OverlapBoxAll(top, new Vector2(bounds.size.x, 0.1f), 0f, Physics2D.AllLayers))
            {
                Character character = hit.GetComponent<Character>();
                if (character != null && character.CharacterType == Character.CharacterTypes.Player)
                    return true;
            }
            return false;
        }

        /// Called every frame by CollectedUpdateManager; puts a fallen platform back once its delay is out.
        public virtual void Respawn()
        {
            if (!_falling || _timer > 0f)
                return;
            _falling = false;
            _timer = TimeBeforeFall;
            transform.position = _initialPosition;
        }

        protected virtual void OnDestroy()
        {
            if (CollectedUpdateManager.Instance != null)
                CollectedUpdateManager.Instance.platforms.Remove(this);
        }
    }
}
