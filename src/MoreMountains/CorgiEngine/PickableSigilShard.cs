/*
 * Adds one shard of a colour to the global saved and unsaved counts when touched. The floating
 * text says sigil if ConvertShards reports a conversion, and shard otherwise. While its controller
 * is enabled, an update-manager callback stops the shard on first ground contact, clears
 * ActiveDelay so it can be picked, and removes it if it leaves the level bounds.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	///<summary>
	/// Add this script to an object and its Pick method will be called when the player hits that object
	///</summary>
    public class PickableSigilShard : PickableItem 
    {
        public SigilType type;

        public GameObject Red;
        public GameObject Yellow;
        public GameObject Blue;
        public GameObject White;

        /// <summary>
        /// Fetched in Start. UpdateHandler reads it on every call, so the object needs a
        /// CorgiController component.
        /// </summary>
        private CorgiController _controller;

        void UpdateHandler()
        {
            // On landing, ActiveDelay is zeroed and the controller disabled, so this branch runs
            // only once and the shard stays put.
            if (_controller.enabled && _controller.State.IsGrounded)
            {
                ActiveDelay = 0;
                _controller.SetHorizontalForce(0);
                _controller.enabled = false;
            }

            // Counts the pickup delay down by elapsed seconds until it reaches zero or the shard
            // lands.
            if (ActiveDelay > 0f)
                ActiveDelay -= Time.deltaTime;

            if (!LevelManager.Instance.LevelBounds.Contains(transform.position))
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            _controller = GetComponent<CorgiController>();
            UpdateMesh();
            CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        protected override void Pick()
        {
            // if the object is not enabled, we do nothing and exit
            if (ActiveDelay > 0f)
            {
                return;
            }

            GlobalLevelList.Instance.Shards[type]++;
            GlobalLevelList.Instance.UnsavedShards[type]++;

            // ConvertShards decides whether this shard completed a sigil. Only the floating text
            // depends on the result.
            if (GlobalLevelList.Instance.ConvertShards(type))
            {
                GUIManager.Instance.FloatingText("+1 " + type.ToString() + " Sigil", this.transform);
            }
            else
            {
                GUIManager.Instance.FloatingText("+1 " + type.ToString() + " Shard", this.transform);
            }

            GUIManager.Instance.SetShards();

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Re-runs the enter logic on every physics step while overlapping, so a shard touched
        /// during its delay is picked once the delay ends.
        /// </summary>
        protected void OnTriggerStay2D(Collider2D collider)
        {
            // we process our collision
            OnTriggerEnter2D(collider);
        }

        public void UpdateMesh()
        {
            Red.SetActive(false);
            Yellow.SetActive(false);
            Blue.SetActive(false);
            White.SetActive(false);

            if (type == SigilType.Red)
                Red.SetActive(true);

            if (type == SigilType.Yellow)
                Yellow.SetActive(true);

            if (type == SigilType.Blue)
                Blue.SetActive(true);

            if (type == SigilType.White)
                White.SetActive(true);
        }

        void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }
    }
}
