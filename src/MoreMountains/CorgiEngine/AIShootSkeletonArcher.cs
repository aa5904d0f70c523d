/*
 * Picks one of three special attacks at random for the skeleton archer. It does so each time the
 * target is seen, the archer is not being hit and the attack cooldown has run out. The chosen
 * ability's AbilityCastTime becomes the next cooldown.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonArcher : AIShootOnSightExtended
    {
        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {

            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed(); 
                ShootSetup();

                if (randAttack == -1)
                {
                    randAttack = Random.Range(0, 10);
                }

                // randAttack is 0 to 9 because the int overload of Random.Range excludes the
                // maximum. A roll of 0 or 1 (2 in 10) gives the knockback shot, 2 to 4 (3 in 10)
                // arrow rain, and 5 to 9 (5 in 10) the power shot. Every branch sets randAttack
                // back to -1, so the next attack rolls again.
                if (randAttack < 2)
                {
                    GetComponent<CharacterKnockbackShot>().KnockbackShot();
                    _attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
                    randAttack = -1;
                } else if (randAttack < 5)
                {
                    GetComponent<CharacterArrowRain>().ArrowRain();
                    _attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;
                    randAttack = -1;
                } else
                {
                    GetComponent<CharacterPowerShot>().PowerShot();
                    _attackCooldownLeft = GetComponent<CharacterPowerShot>().AbilityCastTime;
                    randAttack = -1;
                }
                
                
            }
        }
    }
}
