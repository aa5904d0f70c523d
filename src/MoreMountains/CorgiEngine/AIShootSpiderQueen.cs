/*
 * Chooses the spider queen's attacks and holds fire while the walk component carries out a walk
 * command. Otherwise each ready attack rolls between a dash, a burrow followed by a dash, a bomb
 * or critter summon at range, and a normal shot. A burrow sets doADash, which makes the next ready
 * attack a dash regardless of sight.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	public class AIShootSpiderQueen : AIShootOnSightExtended 
	{
        AIWalkExtended _walk;
        /// <summary>
        /// Set by the burrow branch and consumed by the next call that finds the cooldown at zero
        /// or below.
        /// </summary>
        bool doADash;

        /// <summary>
        /// On Start we grab the walk component
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }

        /// <summary>
        /// On Update we hold fire while a walk command is running, otherwise we run the base behaviour
        /// </summary>
        protected override void UpdateHandler()
        {
            // Returning early skips the base update for that frame. PoisedToShoot is cleared so no
            // shot stays armed while walking.
            if (_walk.HasWalkCommand)
            {
                _characterShoot.PoisedToShoot = false;
                return;
            }
            base.UpdateHandler();
        }

        

        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {

            // This dash path ignores the raycast and the hit state. The dash after a burrow
            // therefore starts as soon as the burrow's cast time has run out.
            if (doADash && _attackCooldownLeft <= 0)
            {
                ShootSetup();
                GetComponent<CharacterSpiderDash>().SpiderDash();
                _attackCooldownLeft = GetComponent<CharacterSpiderDash>().AbilityCastTime;
                randAttack = -1;
                doADash = false;
                return;
            }

            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();

                ShootSetup();

                randAttack = Random.Range(0, 10);

                // randAttack is 0 to 9: 0 to 2 dash, 3 to 5 burrow then dash, and 6 to 9 depends
                // on distance. For example, a roll of 7 with the target 8 units away goes to the
                // bomb or summon coin flip; at 4 units it becomes a shot.
                if (randAttack < 3)
                {
                    GetComponent<CharacterSpiderDash>().SpiderDash();
                    _attackCooldownLeft = GetComponent<CharacterSpiderDash>().AbilityCastTime;
                    randAttack = -1;
                }
                else if (randAttack < 6)
                {
                    GetComponent<CharacterWormTeleport>().Burrow();
                    _attackCooldownLeft = GetComponent<CharacterWormTeleport>().AbilityCastTime;
                    doADash = true;
                }
                else if (_raycast.distance > 5)
                {

                    if (Random.Range(0, 2) == 1)
                    {
                        GetComponent<CharacterThrowBomb>().ThrowBomb();
                        _attackCooldownLeft = GetComponent<CharacterThrowBomb>().AbilityCastTime;
                    }
                    else
                    {
                        GetComponent<CharacterSummonCritter>().SummonCritter();
                        _attackCooldownLeft = GetComponent<CharacterSummonCritter>().AbilityCastTime;
                    }

                    randAttack = 2;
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
