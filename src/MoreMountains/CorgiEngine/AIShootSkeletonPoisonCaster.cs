/*
 * Makes a poison-casting skeleton AI prefer acid rain to its plain shot while no rain is active.
 * UpdateHandler runs the base update first, then counts acidRainInProgress down by Time.deltaTime
 * with no floor, so the value goes negative between casts. AttackBehaviour casts only when it is
 * at or below zero.
 */
using UnityEngine;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonPoisonCaster : AIShootOnSightExtended
    {

        private float acidRainInProgress;

        protected override void UpdateHandler()
        {
            base.UpdateHandler();
            acidRainInProgress -= Time.deltaTime;
        }
        protected override void AttackBehaviour()
        {
            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                if(randAttack == -1)
                {
                    // A new roll of 1 to 9 is made only when no roll is pending. Rolls 1 to 7
                    // (about 78 percent) go to the acid rain branch and 8 to 9 shoot. Both paths
                    // reset randAttack to -1, so each attack rolls again.
                    randAttack = Random.Range(1, 10);
                }

                if (randAttack < 8)
                {
                    if(acidRainInProgress <= 0f)
                    {
                        GetComponent<CharacterAcidRain>().AcidRain();
                        _attackCooldownLeft = GetComponent<CharacterAcidRain>().AbilityCastTime;
                        acidRainInProgress = GetComponent<CharacterAcidRain>().AcidRainDuration;
                    }
                    else
                    {
                        _characterShoot.ShootStart();
                        _attackCooldownLeft = attackCooldown;
                    }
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
