/*
 * Runs the snake boss's attacks in two passes per call. A long ray using the walk component's
 * ViewDistance flips a coin between fire breath and a charge when the target is 9 or more units
 * away. The usual sight check then fires either a shot or fire breath. Strike primes the next shot
 * as a post-charge attack through randAttack value 11, and the other public methods toggle
 * animator bools.
 */
using UnityEngine;
using MoreMountains.Tools;
using System.Collections;

namespace MoreMountains.CorgiEngine
{
	public class AIShootSnakeBoss : AIShootOnSightExtended 
	{
        AIWalkExtended _walk;

        /// <summary>
        /// On Start we initialize our various elements
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }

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

        /// <summary>
        /// Clears SecondShootAnim two seconds after SecondAttackAnimation sets it, so the flag
        /// drops even if FinishSecondAttack is never called.
        /// </summary>
        IEnumerator FSA()
        {
            yield return new WaitForSeconds(2.0f);
                _animator.SetBool("SecondShootAnim", false);
        }

        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            RaycastHit2D rayCast = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);

            // Only reacts to targets at least 9 units away along the long ray. This branch sets
            // the cooldown, so when that value is positive the block below waits instead of firing
            // in the same call.
            if (rayCast && (rayCast.distance >= 9) && (_attackCooldownLeft <= 0) && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit)
            {
                if (Random.Range(0, 2) == 0)
                {
                    GetComponent<CharacterBreatheFire>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterBreatheFire>().AbilityCastTime;
                } else
                {

                    GetComponent<CharacterCharge>().StartCharge();
                    // Unlike fire breath, the wait here adds attackCooldown on top of the charge's
                    // AbilityCooldown.
                    _attackCooldownLeft = GetComponent<CharacterCharge>().AbilityCooldown + attackCooldown;
                }
            }

            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();

                ShootSetup();

                // Any value other than 11 is forced to 9. Only a Strike call, which sets 11, leads
                // to the post-charge shot; everything else goes to the 1 in 3 fire breath roll.
                if (randAttack != 11)
                {
                    randAttack = 9;
                }

                if (randAttack == 11)
                {
                    _animator.SetBool("Attack_PostCharge", true);
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;                    
                    randAttack = -1;
                }
                else
                {

                    if (Random.Range(0, 3) == 1)
                    {
                        GetComponent<CharacterBreatheFire>().Strike();
                        _attackCooldownLeft = GetComponent<CharacterBreatheFire>().AbilityCastTime;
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

        public void EndPostCharge()
        {
            _animator.SetBool("Attack_PostCharge", false);
        }

        /// <summary>
        /// Arms the shooter and zeroes the cooldown. The next AttackBehaviour call with the target
        /// in sight then fires the post-charge shot at once.
        /// </summary>
        public override void Strike()
        {
            _characterShoot.PoisedToShoot = true;
            _attackCooldownLeft = 0f;
            randAttack = 11;
            
        }
    }
}
