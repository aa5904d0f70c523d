/*
 * Drives a melee spider AI that leaps at targets which stay out of reach. AttackBehaviour builds
 * up time while a target is seen beyond ShootDistance + 1. Once that reaches TimeToLeap with the
 * cooldown spent, the AI forces a roll, raises SecondShot and queues a strike, which shoots after
 * the roll and the one-second lockout. Close-range shots reset the leap timer, and SetCooldown
 * lets other code overwrite the attack cooldown directly.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(CharacterHandleStaminaWeapon))]
    [RequireComponent(typeof(AIWalkExtended))]
    public class AIShootSpiderMelee : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        public float TimeToLeap = 0f;

        private float _timeToLeap = 0f;

        private bool queueStrike = false;
        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }

        public void SetCooldown(float cd)
        {
            _attackCooldownLeft = cd;
        }

        public void SecondShot()
        {
            _animator.SetBool("SecondShot", true);
        }

        public void EndSecondShot()
        {
            _animator.SetBool("SecondShot", false);
        }

        protected override void AttackBehaviour()
        {
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance  , TargetLayerMask, Color.yellow, true);

            // For example, with ShootDistance 2 the timer grows only while the target is more than
            // 3 units away. It is not reset when the target leaves sight.
            if (visionRange && queueStrike == false && visionRange.distance > ShootDistance + 1f )
            {
                _timeToLeap += Time.deltaTime;
            }

            // The early return skips the close-range check on the call that starts the leap, and
            // the leap timer starts over from zero.
            if(_timeToLeap >= TimeToLeap && visionRange.distance > ShootDistance + 1f && _attackCooldownLeft <= 0f && queueStrike == false)
            {
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 1f;
                ShootSetup();
                SecondShot();
                queueStrike = true;
                _timeToLeap = 0f;
                return;
            }
            else if (queueStrike && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
            {
                ResetAnimationSpeed();
                ShootSetup();
                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
                randAttack = -1;
                queueStrike = false;
            }

            // This check also runs after the queued strike, but the cooldown that strike set stops
            // a second shot on the same call whenever attackCooldown is positive.
            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                // Getting close enough to shoot restarts the leap timer.
                _timeToLeap = 0f;
                if (randAttack == -1)
                {
                    randAttack = Random.Range(1, 10);
                }

                if (randAttack < 4)
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }
                else
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }
                

            }
        }

    }
}
