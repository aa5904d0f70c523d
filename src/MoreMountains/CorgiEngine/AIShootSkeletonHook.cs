/*
 * Lets a hook-wielding skeleton AI pull in a distant target and follow up with a stronger shot.
 * AttackBehaviour ticks the hook cooldown, casts a sight ray and an obstacle ray, and hooks only
 * along a clear line. The powerAttack flag it sets carries over to the next shot, which plays
 * SecondShootAnim and then clears the flag.
 */
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonHook : AIShootOnSightExtended
    {
        private Health _health;
        private CharacterSummonOrcTotem _totem;
        public float HookCooldown = 10f;
        private float _hookCD = 0f;
        private AIWalkExtended _walk;
        private bool powerAttack = false;
        private RaycastHit2D _obstacleRaycast;
        protected override void Start()
        {
            base.Start();
            _health = GetComponent<Health>();
            _totem = GetComponent<CharacterSummonOrcTotem>();
            _walk = GetComponent<AIWalkExtended>();
        }

        protected override void AttackBehaviour()
        {

            if (_hookCD > 0)
            {
                _hookCD -= Time.deltaTime;
            }

            // _obstacleRaycast checks for obstacles up to the target distance; with no target in view it
            // casts against the target layer instead.
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, this.GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);
            if (visionRange)
            {
                _obstacleRaycast = MMDebug.RayCast(_raycastOrigin, _direction, visionRange.distance, _walk.MoveOnSightObstaclesLayer, Color.yellow, true);
            }
            else
            {
                _obstacleRaycast = MMDebug.RayCast(_raycastOrigin, _direction, this.GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);
            }

            // The hook also needs a target 5 or more units away, a spent attack cooldown, no Hit
            // state and a spent hook timer. When no target is in view, the false visionRange
            // already rules the hook out.
            if (!_obstacleRaycast && visionRange && visionRange.distance >= 5f && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _hookCD <= 0f)
            {
                ShootSetup();
                GetComponent<CharacterHook>().Hook();
                _attackCooldownLeft = GetComponent<CharacterHook>().AbilityCastTime;
                // powerAttack lasts until the next shot. That shot can come on this same call if
                // the hook's cast time is zero or less.
                powerAttack = true;
                _hookCD = HookCooldown;
            }

            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // The animator flag is set before ShootStart on every shot. It is true only for
                // the shot right after a hook and false otherwise.
                if (powerAttack)
                {
                    _animator.SetBool("SecondShootAnim", true);
                }
                else
                {
                    _animator.SetBool("SecondShootAnim", false);
                }

                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
                if(powerAttack)
                {
                    powerAttack = false;
                }
            }
        }
    }
}
