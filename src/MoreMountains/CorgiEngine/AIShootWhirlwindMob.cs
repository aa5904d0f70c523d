/*
 * Controls a foe whose attacks are both a whirlwind spin. UpdateHandler turns off the spin's
 * damage area and spin component while the character is dead. It also blocks shooting while a walk
 * command is active, and otherwise stops the spin and runs the base update. AttackBehaviour fires
 * the spin in two cases: at random when a target is seen beyond ShootDistance, or when the base
 * sight result is set. Either way the cooldown is reset to the spin's cast time.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this AI component to a character and it'll shoot when the player enters its sight
	/// </summary>
	public class AIShootWhirlwindMob : AIShootOnSightExtended 
	{
        private AIWalkExtended _walk;
        public bool UsesSwing;

		protected override void Start()
		{
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
		}

        protected override void UpdateHandler()
        {
            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                GetComponent<CharacterWhirlwindSpin>().AreaDamage.SetActive(false);
                GetComponent<CharacterWhirlwindSpin>().Spin.enabled = false;
            }

            // Walking and attacking exclude each other: the base update only runs when no walk
            // command is pending.
            if (_walk.HasWalkCommand)
            {
                _characterShoot.PoisedToShoot = false;
            }
            else
            {
                GetComponent<CharacterWhirlwindSpin>().Spin.enabled = false;
                base.UpdateHandler();
            }
        }

		/// <summary>
		/// Every frame, determine if we should be moving or shooting
		/// </summary>
		protected override void AttackBehaviour()
		{
            RaycastHit2D ray = MMDebug.RayCast(_raycastOrigin, _direction, GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);
            if (ray)
            {
                // Range(0, 1000) < 20 gives a 2% chance per call, so a distant target triggers a
                // spin only now and then.
                if ((ray.distance > ShootDistance) && (_attackCooldownLeft <= 0) && (Random.Range(0, 1000) < 20))
                {
                    ShootSetup();
                    GetComponent<CharacterWhirlwindSpin>().Whirl();
                    _attackCooldownLeft = GetComponent<CharacterWhirlwindSpin>().AbilityCastTime;
                }
            }

            // After a random spin above, the cooldown was just reset, so this branch cannot fire a
            // second spin in the same call as long as the cast time is above zero.
            if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();
                ShootSetup();
                GetComponent<CharacterWhirlwindSpin>().Whirl();
                _attackCooldownLeft = GetComponent<CharacterWhirlwindSpin>().AbilityCastTime;
            }

            
		}
	}
}
