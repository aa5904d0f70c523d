/*
 * Runs the worm boss's attacks, adding options as its health drops. A timer grows while a ray of
 * the walk component's ViewDistance sees the target outside Ability2, and it triggers a poison
 * barrage at BarrageEvery. Otherwise, under the 0.76 LowerThan check and at 4 or more units, the
 * worm throws bombs. The final pass shoots at a seen target or, under the 0.5 check, sometimes
 * burrows.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootWormBoss : AIShootOnSightExtended
    {

        Health _health;
        AIWalkExtended _walk;
        public float BarrageEvery;
        public float _timeToBarrage;

        /// <summary>
        /// On Start we grab the health and walk components
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _health = GetComponent<Health>();
            _walk = GetComponent<AIWalkExtended>();
        }



        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            RaycastHit2D rayCast = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);
            if (rayCast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability2))
            {
                _timeToBarrage += Time.deltaTime;
            }

            if (_timeToBarrage >= BarrageEvery && _attackCooldownLeft <= 0)
            {
                GetComponent<CharacterPoisonBarrage>().Barrage();
                // Half a second is added to the barrage cast time before the next attack is
                // allowed.
                _attackCooldownLeft = GetComponent<CharacterPoisonBarrage>().AbilityCastTime + 0.5f;
                _timeToBarrage = 0f;
            } else if (rayCast && rayCast.distance >= 4 && (_attackCooldownLeft <= 0) && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _health.LowerThan(0.76f))
            {
                GetComponent<CharacterThrowBomb>().ThrowBomb();
                // The bomb waits its AbilityCooldown rather than a cast time. A positive value
                // also stops the block below from firing in the same call.
                _attackCooldownLeft = GetComponent<CharacterThrowBomb>().AbilityCooldown;
            }


            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();
                ShootSetup();

                // Random.Range(0, 4) == 1 is a 1 in 4 chance. Below the 0.5 check, a quarter of
                // attacks burrow and the rest shoot.
                if (_health.LowerThan(0.5f) && Random.Range(0, 4) == 1)
                {
                    GetComponent<CharacterWormTeleport>().Burrow();
                    _attackCooldownLeft = GetComponent<CharacterWormTeleport>().AbilityCastTime;
                } else
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }
                


            }
        }
    }
}
