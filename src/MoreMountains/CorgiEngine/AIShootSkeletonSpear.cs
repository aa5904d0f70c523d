/*
 * Gives a spear skeleton AI a charge. A target 8 to 12 units away makes it roll, raise SecondShot
 * and queue a strike, which fires after the one-second lockout once the AI is no longer rolling.
 * Otherwise it shoots whenever it sees a target, isn't being hit, has a spent cooldown and has no
 * strike queued.
 */
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonSpear : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        public int SlamDamage = 250;

        private bool queueStrike = false;

        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }


        /// <summary>
        /// Sets the SecondShot flag for the charge. EndSecondShot clears it and is not called from
        /// this class.
        /// </summary>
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
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);

            // The queueStrike check stops a second charge while one is pending, and the follow-up
            // branch resets the flag after firing.
            if (visionRange && visionRange.distance >= 8f && visionRange.distance <= 12f && _attackCooldownLeft <= 0f && queueStrike == false)
            {
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 1f;
                SecondShot();
                ShootSetup();
                queueStrike = true;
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
            else if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0
                && queueStrike == false)
            {
                ResetAnimationSpeed();
                ShootSetup();

                randAttack = Random.Range(0, 10);

                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
                randAttack = -1;
                

            }
        }
    }
}
