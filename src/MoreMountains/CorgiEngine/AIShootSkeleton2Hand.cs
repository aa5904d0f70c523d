/*
 * Gives a two-handed skeleton AI a random choice between a swing and a ranged shot. Public methods
 * set or clear the SecondShot and Summoned animator flags. The queued-strike path at the top of
 * AttackBehaviour runs only once queueStrike is true; otherwise a roll picks the attack.
 */
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeleton2Hand : AIShootOnSightExtended
    {

        public int SlamDamage = 250;

        private bool queueStrike = false;
       

        /// <summary>
        /// Sets SecondShot, and EndSecondShot is the matching reset.
        /// </summary>
        public void SecondShot()
        {
            _animator.SetBool("SecondShot", true);
        }

        public void EndSecondShot()
        {
            _animator.SetBool("SecondShot", false);
        }

        public void EndSummon()
        {
            _animator.SetBool("Summoned", false);
        }

        protected override void AttackBehaviour()
        {
            if (queueStrike && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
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

                // Integer rolls run 0 to 9. Rolls 0 to 2 swing (30 percent), using the swing's
                // cast time as the lockout. Rolls 3 to 9 shoot (70 percent) and clear randAttack
                // to -1.
                randAttack = Random.Range(0, 10);

                if (randAttack < 3)
                {
                    GetComponent<CharacterSkeletonSwing>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterSkeletonSwing>().AbilityCastTime;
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
