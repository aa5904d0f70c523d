/*
 * Runs Vilana's attacks. Standing within 3 units of the seen target fills a timer. At
 * TimeUntilScream with the cooldown done she screams and sets randAttack to -2, which makes her
 * next ready attack a life drain. Otherwise each ready attack rolls for a skeleton summon, limited
 * by remaining skeletons and its own countdown, or falls back to the normal shot.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	public class AIShootVilana : AIShootOnSightExtended 
	{
        public float TimeUntilScream = 3f;
        /// <summary>
        /// Not reset when the target leaves the 3 unit range, only after a scream, so time
        /// accumulates across separate close visits.
        /// </summary>
        float timeInPersonalSpace;
        CharacterSummonSkeleton _css;
        /// <summary>
        /// Countdown for raising skeletons, set to the summon ability's AbilityCastTime. It is
        /// reduced at the start of every AttackBehaviour call, before the death check.
        /// </summary>
        float raiseSkeletonCD;

        /// <summary>
        /// On Start we grab the skeleton summoning component
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _css = GetComponent<CharacterSummonSkeleton>();
        }

        /// <summary>
        /// On Update we run the base behaviour
        /// </summary>
        protected override void UpdateHandler()
        {

            
            base.UpdateHandler();
        }



        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            if (raiseSkeletonCD > 0)
            {
                raiseSkeletonCD -= Time.deltaTime;
            }

            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                return;
            }

            if (_raycast && _raycast.distance <= 3)
            {
                timeInPersonalSpace += Time.deltaTime;
                if (timeInPersonalSpace >= TimeUntilScream && _attackCooldownLeft <= 0)
                {
                    timeInPersonalSpace = 0f;
                    ShootSetup();
                    GetComponent<CharacterBansheeScream>().Scream();
                    _attackCooldownLeft = GetComponent<CharacterBansheeScream>().AbilityCastTime;
                    randAttack = -2;
                }
            }

            // The drain after a scream needs no raycast, only no hit state and the scream's
            // cooldown to run out. It resets randAttack to -1 so normal rolls resume.
            if (randAttack == -2 && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ShootSetup();
                GetComponent<CharacterLifeDrain>().Drain();
                _attackCooldownLeft = GetComponent<CharacterLifeDrain>().AbilityCastTime;
                randAttack = -1;
            }

            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                
                    ResetAnimationSpeed();
                ShootSetup();

                if (randAttack == -1)
                {
                    randAttack = Random.Range(0, 100);
                }

                if (randAttack == -2)
                {
                    GetComponent<CharacterLifeDrain>().Drain();
                    _attackCooldownLeft = GetComponent<CharacterLifeDrain>().AbilityCastTime;
                    randAttack = -1;
                }
                else if (randAttack < 30 && _css.SkeletonsLeft < 1 && raiseSkeletonCD <= 0)
                {
                    GetComponent<CharacterSummonSkeleton>().SummonSkeleton();
                    _attackCooldownLeft = attackCooldown;
                    raiseSkeletonCD = GetComponent<CharacterSummonSkeleton>().AbilityCastTime;
                    _animator.SetBool("ShootAnimOverride", false);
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
