/*
 * Lets a summoner AI raise skeletons instead of shooting while _css.SkeletonsLeft is below
 * maxSkeletons and its summon cooldown has run out. That cooldown ticks down inside
 * AttackBehaviour itself, before the sight and attack-cooldown checks are made.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootNecromancer : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;
        private CharacterSummonSkeleton _css;
        public int maxSkeletons;
        private float raiseSkeletonCD = 0;
        protected override void Start()
        {
            base.Start();
            _css = GetComponent<CharacterSummonSkeleton>();
        }
        protected override void AttackBehaviour()
        {
            if(raiseSkeletonCD > 0)
            {
                raiseSkeletonCD -= Time.deltaTime;
            }

            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                 && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // Summoning replaces the shot for this turn. The summon's cast time becomes the
                // wait before the next summon, the ordinary attack cooldown still applies, and the
                // ShootAnimOverride animator flag is turned off.
                if(_css.SkeletonsLeft < maxSkeletons && raiseSkeletonCD <= 0f)
                {
                    GetComponent<CharacterSummonSkeleton>().SummonSkeleton();
                    _attackCooldownLeft = attackCooldown;
                    raiseSkeletonCD = GetComponent<CharacterSummonSkeleton>().AbilityCastTime;
                    _animator.SetBool("ShootAnimOverride", false);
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
