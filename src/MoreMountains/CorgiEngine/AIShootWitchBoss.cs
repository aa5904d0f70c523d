/*
 * Picks the witch boss's attack each time the target is seen, she is not being hit and the
 * cooldown has run out. The options are shadow armor, a blink strike, a knockback shot or the
 * normal shot.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootWitchBoss : AIShootOnSightExtended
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

                // Every branch below resets randAttack to -1, so each attack makes a fresh roll.
                if (randAttack == -1)
                {
                    randAttack = Random.Range(0, 10);
                }

                // Rolls 0 to 9: 0 to 2 shadow armor (3 in 10), 3 to 4 blink strike and 5 to 6
                // knockback shot (2 in 10 each), 7 to 9 normal shot. Armor is cast only when
                // CharacterShadowArmor reports it inactive; otherwise that roll becomes a shot, so
                // an armored witch shoots 6 times in 10.
                if (randAttack < 3)
                {
                    if (GetComponent<CharacterShadowArmor>().isActive)
                    {
                        ShootSetup();
                        _characterShoot.ShootStart();
                        _attackCooldownLeft = attackCooldown;
                        randAttack = -1;
                    }
                    else
                    {
                        GetComponent<CharacterShadowArmor>().ShadowArmor();
                        _attackCooldownLeft = GetComponent<CharacterShadowArmor>().AbilityCastTime;
                        randAttack = -1;
                    }
                }
                else if (randAttack < 5)
                {
                    GetComponent<CharacterBlinkStrike>().Teleport();
                    _attackCooldownLeft = GetComponent<CharacterBlinkStrike>().AbilityCastTime;
                    randAttack = -1;
                }
                else if (randAttack < 7)
                {
                    GetComponent<CharacterKnockbackShot>().KnockbackShot();
                    _attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
                    randAttack = -1;
                }
                else
                {
                    ShootSetup();
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }
            }
        }
    }
}
