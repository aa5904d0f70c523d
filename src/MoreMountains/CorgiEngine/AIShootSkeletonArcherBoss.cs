/*
 * Drives the archer boss's attack choice. A timer counts the seconds the seen target stays within
 * 3 units, and after 6 such seconds the next ready attack becomes a knockback shot. Otherwise each
 * ready attack rolls between power shot, arrow rain and the ordinary shot from _characterShoot.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonArcherBoss : AIShootOnSightExtended
    {
        /// <summary>
        /// Grows while the ray hits within 3 units and is cleared only after it reaches 6. It is
        /// not cleared when the target leaves, so time adds up across separate close visits.
        /// </summary>
        float timeInPersonalSpace;
        bool knockbackShot;
        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            if (_raycast && _raycast.distance <= 3)
            {
                timeInPersonalSpace += Time.deltaTime;
                if (timeInPersonalSpace >= 6f)
                {
                    timeInPersonalSpace = 0f;
                    knockbackShot = true;
                }              
            }

            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();
                ShootSetup();

                if (knockbackShot)
                {
                    GetComponent<CharacterKnockbackShot>().KnockbackShot();
                    _attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
                    knockbackShot = false;
                    // Setting 3 skips the next roll, and 3 falls in the power shot branch below,
                    // so a knockback shot is always followed by a power shot.
                    randAttack = 3;
                } else
                {
                    if (randAttack == -1)
                    {
                        randAttack = Random.Range(1, 10);
                    }

                    // Random.Range(1, 10) gives 1 to 9: 1 to 3 power shot, 4 to 6 arrow rain, 7 to
                    // 9 normal shot, each with a chance of 3 in 9.
                    if (randAttack < 4)
                    {
                        GetComponent<CharacterPowerShot>().PowerShot();
                        
                        _attackCooldownLeft = GetComponent<CharacterPowerShot>().AbilityCastTime;
                        randAttack = -1;
                    }
                    else if (randAttack < 7)
                    {
                        GetComponent<CharacterArrowRain>().ArrowRain();
                        _attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;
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
}
