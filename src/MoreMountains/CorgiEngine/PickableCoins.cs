using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    ///<summary>
    /// Add this script to an object and its Pick method will be called when the player hits that object
    ///</summary>
    public class PickableCoins : PickableItem 
    {
        private CorgiController _controller;

        /// <summary>
        /// Coins added per pickup; negative values would lower the balances and achievement
        /// progress.
        /// </summary>
        public int amount = 1;

        private void Start()
        {
            _controller = GetComponent<CorgiController>();
            // Movement is driven by the shared update manager instead of a per-object Update.
            CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
        }

        /// <summary>
        /// Override the pick action to add the coins and update the gold display
        /// </summary>
        protected override void Pick()
        {
            // if the object is not enabled, we do nothing and exit
            if (ActiveDelay > 0f)
            {
                return;
            }

            GlobalLevelList.Instance.currency += amount;
            // Both totals go up; the HUD shows the unsaved amount, not the full currency.
            GlobalLevelList.Instance.unsavedCurrency += amount;

            GUIManager.Instance.SetGold(""+GlobalLevelList.Instance.unsavedCurrency);

            // The same amount counts toward each gold achievement.
            MMAchievementManager.AddProgress("gold50", amount);
            MMAchievementManager.AddProgress("gold500", amount);
            MMAchievementManager.AddProgress("gold5000", amount);

            Destroy(gameObject);
        }
        
        /// <summary>
        /// Re-runs the trigger each physics step so a player standing on a coin collects it once
        /// its delay runs out.
        /// </summary>
        protected void OnTriggerStay2D(Collider2D collider)
        {
            // we process our collision
            OnTriggerEnter2D(collider);
        }

        public void UpdateHandler()
        {
            if (_controller == null)
            {
                return;
            }

            // Once grounded, the coin slows by 0.05 per update toward zero in either direction; from
            // speed 1 it stops after 20 updates and then disables its controller.
            if (_controller.enabled && _controller.State.IsGrounded)
            {
                // Landing ends the pickup delay right away.
                ActiveDelay = 0;
                _controller.SetHorizontalForce(Mathf.MoveTowards(_controller.GetSpeedX(), 0f, .05f));

                if (_controller.GetSpeedX() == 0f)
                    _controller.enabled = false;
            }

            if (ActiveDelay > 0f)
                ActiveDelay -= Time.deltaTime;

            // Coins that leave the level bounds are removed so they don't keep updating forever.
            if (!LevelManager.Instance.LevelBounds.Contains(transform.position))
            {
                CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }
    }
}
