/*
 * Drives an enemy that hops to the next teleport point each time its attack cooldown runs out,
 * then switches on a child damage area briefly after a wind-up delay. Start finds that damage
 * area, gives it DamageCaused and hides it. AttackBehaviour advances the point index, resets the
 * cooldown and starts the DelayedBlast coroutine. That coroutine plays the wind-up sound and
 * effect, waits BlastDelay, then enables the area for a tenth of a second. While the area is
 * active, UpdateHandler nudges it on every tick, and OnDestroy removes UpdateHandler from the
 * collected update manager's callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this AI component to a character and it'll teleport between points and release a delayed blast whenever its attack is ready
	/// </summary>
	public class AIShootTeleporter : AIShootOnSightExtended 
	{
        public StaminaWeaponDamageOnTouch damageArea;
        public int DamageCaused;
        public float BlastDelay = 1.5f;
        public AudioClip SfxWindup;
        public AudioClip SfxBlast;
        public GameObject EffectWindup;
        public GameObject EffectBlast;
        public List<GameObject> TeleportPoints;
        /// <summary>
        /// Index into TeleportPoints of the last point used. It starts at 0, so the first teleport
        /// goes to index 1 when there are two or more points.
        /// </summary>
        private int currentPoint;
        /// <summary>
        /// Flips on every Jiggle call, so the damage area alternates left and right and is back
        /// where it started every two ticks.
        /// </summary>
        bool movedRight;

		protected override void Start()
		{
            base.Start();
            damageArea = GetComponentInChildren<StaminaWeaponDamageOnTouch>();
            damageArea.DamageCaused = DamageCaused;
            damageArea.gameObject.SetActive(false);
		}

        
        void OnDestroy()
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
        }

        protected override void UpdateHandler()
        {
            base.UpdateHandler();

            if (damageArea.gameObject.activeSelf)
            {
                Jiggle();
            }
        }

		/// <summary>
		/// Every frame, determine if we should teleport and blast
		/// </summary>
		protected override void AttackBehaviour()
		{
            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                damageArea.gameObject.SetActive(false);
            }
            

            if (_attackCooldownLeft <= 0 && _character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead)
            {
                // Wraps around the list: with three points the index cycles 1, 2, 0, 1, and with a
                // single point it stays at 0.
                currentPoint += 1;

                if (currentPoint >= TeleportPoints.Count)
                {
                    currentPoint = 0;
                }

                // Only x is taken from the point, so the character keeps its own height and depth.
                transform.position = new Vector3(TeleportPoints[currentPoint].transform.position.x, transform.position.y, transform.position.z);

                _attackCooldownLeft = attackCooldown;

                StartCoroutine(DelayedBlast());
            }
        }

        protected virtual void Jiggle()
        {
            if (movedRight)
            {

                // A tiny shift per tick. Two calls cancel out, so the area moves without drifting
                // from its place.
                damageArea.transform.position += Vector3.left * 0.0001f;

                movedRight = false;

            }

            else
            {

                damageArea.transform.position += Vector3.right * 0.0001f;

                movedRight = true;

            }
        }

        IEnumerator DelayedBlast()
        {
            if (SfxWindup != null)
            {
                SoundManager.Instance.PlaySound(SfxWindup, transform.position);
            }

            Instantiate(EffectWindup, transform);

            yield return new WaitForSeconds(BlastDelay);

            // A foe that died during the wind-up does not blast.
            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                yield break;
            }

            if (SfxBlast != null)
            {
                SoundManager.Instance.PlaySound(SfxBlast, transform.position);
            }

            Instantiate(EffectBlast, transform);

            damageArea.gameObject.SetActive(true);

            // The damage area stays live for 0.1 seconds, so each blast is one short pulse rather
            // than a lasting zone.
            yield return new WaitForSeconds(0.1f);

            damageArea.gameObject.SetActive(false);

		}
	}
}
