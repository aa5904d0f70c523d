/*
 * Controls a hammer boss AI with a long-range hook and a random close-range move set.
 * AttackBehaviour first ticks the hook cooldown, then may hook a target 6 or more units away. The
 * same call still falls through to the close-range roll if the hook's cast time left the attack
 * cooldown at zero or below. SecondAttackAnimation raises the SecondShootAnim animator flag, and
 * FSA lowers it two seconds later unless FinishSecondAttack already has.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootOrcHammer : AIShootOnSightExtended
    {
        private Health _health;
        private CharacterSummonOrcTotem _totem;
        private float _hookCD = 0f;
        public float HookCooldown = 10f;

        protected override void Start()
        {
            base.Start();
            _health = GetComponent<Health>();
            _totem = GetComponent<CharacterSummonOrcTotem>();
        }
        /// <summary>
        /// Swaps the normal shot override for the second attack animation and starts the two-second
        /// timer that clears it.
        /// </summary>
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
        /// Clears SecondShootAnim after two seconds of scaled game time. If FinishSecondAttack ran
        /// first, this only sets false again.
        /// </summary>
        IEnumerator FSA()
        {
            yield return new WaitForSeconds(2f);
            _animator.SetBool("SecondShootAnim", false);
        }

        protected override void AttackBehaviour()
        {

            if (_hookCD > 0)
            {
                _hookCD -= Time.deltaTime;
            }

            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, this.GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);
            // The hook needs a target at least 6 units away, with no limit other than
            // ViewDistance. It also needs a spent attack cooldown, no Hit state and a spent hook
            // timer, so with HookCooldown at 10 it fires at most about once every 10 seconds.
            if (visionRange && visionRange.distance >= 6 && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _hookCD <= 0f)
            {
                ShootSetup();
                GetComponent<CharacterHook>().Hook();
                _attackCooldownLeft = GetComponent<CharacterHook>().AbilityCastTime;
                _hookCD = HookCooldown;
            }

            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // Random.Range(0, 11) yields 0 to 10. Rolls 0 to 2 summon a totem, or shoot if one
                // is alive; 3 to 4 cast a fissure; 5 to 7 call lightning; 8 to 10 shoot. That is
                // about 27, 18, 27 and 27 percent.
                randAttack = Random.Range(0, 11);

                if (randAttack < 3)
                {
                    if (!_totem.TotemAlive)
                    {
                        _totem.SummonTotem();
                        _attackCooldownLeft = _totem.AbilityCastTime;
                    }
                    else
                    {
                        _characterShoot.ShootStart();
                        _attackCooldownLeft = attackCooldown;
                    }
                }
                else if (randAttack < 5)
                {
                    GetComponent<CharacterFissure>().Fissure();
                    _attackCooldownLeft = GetComponent<CharacterFissure>().AbilityCastTime;
                }
                else if (randAttack < 8)
                {
                    GetComponent<CharacterLightningStrike>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterLightningStrike>().AbilityCastTime;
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
