/*
 * Combines skeleton summoning and acid rain for a caster AI. Each AttackBehaviour call first ticks
 * the rain timer and the summon cooldown. When a target is in sight and the attack cooldown is
 * spent, summoning wins if SkeletonsLeft is below maxSkeletons and its cooldown is clear.
 * Otherwise a coin flip chooses between acid rain and a shot.
 */
using UnityEngine;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{
    public class AIShootSkeletonReanimator : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;
        private CharacterSummonSkeleton _css;
        public int maxSkeletons;
        private float raiseSkeletonCD = 0;
        private float acidRainInProgress;
        protected override void Start()
        {
            base.Start();
            _css = GetComponent<CharacterSummonSkeleton>();
        }
        protected override void AttackBehaviour()
        {
            // This is decremented on every call with no floor, so it stays negative whenever no
            // rain is running.
            acidRainInProgress -= Time.deltaTime;

            if (raiseSkeletonCD > 0)
            {
                raiseSkeletonCD -= Time.deltaTime;
            }

            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                 && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // The summon cooldown comes from the summon's cast time, and summoning also uses
                // the ordinary attack cooldown.
                if (_css.SkeletonsLeft < maxSkeletons && raiseSkeletonCD <= 0f)
                {
                    GetComponent<CharacterSummonSkeleton>().SummonSkeleton();
                    _attackCooldownLeft = attackCooldown;
                    raiseSkeletonCD = GetComponent<CharacterSummonSkeleton>().AbilityCastTime;
                    _animator.SetBool("ShootAnimOverride", false);
                }
                else
                {
                    // Random.Range(0, 2) returns 0 or 1, so rain is tried half the time. If a rain
                    // is still running, the shot fires instead.
                    if(Random.Range(0, 2) == 1)
                    {
                        if (acidRainInProgress <= 0f)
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
                    }
                }
            }
        }

    }
}
