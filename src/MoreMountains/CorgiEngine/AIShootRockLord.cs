/*
 * Runs a two-step charge for a rock boss AI. A target 6 to 12 units away forces a roll and queues
 * a strike, which fires once the one-second lockout has passed and the roll has ended. Otherwise
 * the AI shoots whenever it sees a target, isn't hit or rolling, and has a spent attack cooldown.
 * The Strike override re-poises the shot, zeroes the cooldown and sets randAttack to 11, so the
 * next eligible call shoots at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootRockLord : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        private bool queueStrike = false;

        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }
        /// <summary>
        /// Turns off the shot override and raises SecondShootAnim, which FSA lowers again after two
        /// seconds.
        /// </summary>
        public void SecondAttackAnimation()
        {
            _animator.SetBool("ShootAnimOverride", false);
            _animator.SetBool("SecondShootAnim", true);
            StartCoroutine(FSA());
        }

        public void FinishSecondAttack()
    {
        _animator.SetBool("SecondShootAnim", false);
        }

        IEnumerator FSA()
    {
            yield return new WaitForSeconds(2f);
            _animator.SetBool("SecondShootAnim", false);
        }

        protected override void AttackBehaviour()
        {
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);

            // While a strike is queued, a second roll cannot start. The fixed 1-second cooldown
            // delays the follow-up check.
            if (visionRange && visionRange.distance >= 6f && visionRange.distance <= 12f && _attackCooldownLeft <= 0f && queueStrike == false)
            {
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 1f;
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
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
            {
                ResetAnimationSpeed();
                ShootSetup();

                if(randAttack != 11)
                {
                    randAttack = 9;
                }
                

                if (randAttack == 11)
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

        /// <summary>
        /// Only clears the Attack_PostCharge animator flag.
        /// </summary>
        public void EndPostCharge()
        {
            _animator.SetBool("Attack_PostCharge", false);
        }
        public override void Strike()
        {
            _characterShoot.PoisedToShoot = true;
            _attackCooldownLeft = 0f;
            randAttack = 11;
        }
    }
}
