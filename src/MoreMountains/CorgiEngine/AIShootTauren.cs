/*
 * Runs the tauren's attacks, with a timed totem summon on top of a random pick. A timer grows
 * while a ray of the walk component's ViewDistance sees the target. Once the timer reaches
 * TotemEvery with the cooldown done and no totem alive, the totem is summoned and the timer
 * restarts. Otherwise, on a seen target, it rolls between shockwave, fissure and a melee swing
 * with one of three animations.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootTauren : AIShootOnSightExtended
    {
        AIWalkExtended _walk;
        CharacterSummonTotem _totem;
        /// <summary>
        /// Seconds of sighting needed between totem summons, compared against _timeToTotem.
        /// </summary>
        public float TotemEvery;
        public float _timeToTotem;

        /// <summary>
        /// On Start we grab the walk and totem components
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
            _totem = GetComponent<CharacterSummonTotem>();
        }



        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            RaycastHit2D rayCast = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);

            // The timer pauses during Ability2, so time spent in that ability state does not count
            // toward the next totem.
            if (rayCast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability2))
            {
                _timeToTotem += Time.deltaTime;
            }

            if (_timeToTotem >= TotemEvery && _attackCooldownLeft <= 0 && !_totem.TotemAlive)
            {
                GetComponent<CharacterSummonTotem>().SummonTotem();
                _attackCooldownLeft = GetComponent<CharacterSummonTotem>().AbilityCastTime;
                _timeToTotem = 0f;
            }
            else
            {

                if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
                {
                    // Both swing flags are cleared before each attack so a variant chosen last
                    // time does not carry over.
                    _animator.SetBool("Att2", false);
                    _animator.SetBool("Att3", false);
                    ResetAnimationSpeed();
                    ShootSetup();

                    if (randAttack == -1)
                    {
                        randAttack = Random.Range(0, 10);
                    }

                    // Rolls 0 to 9: 0 to 2 shockwave (3 in 10), 3 to 6 fissure (4 in 10), 7 to 9
                    // swing (3 in 10).
                    if (randAttack < 3)
                    {
                        GetComponent<CharacterShockwave>().Shockwave();
                        _attackCooldownLeft = GetComponent<CharacterShockwave>().AbilityCastTime;
                        randAttack = -1;
                    }
                    else if (randAttack < 7)
                    {
                        GetComponent<CharacterFissure>().Fissure();
                        _attackCooldownLeft = GetComponent<CharacterFissure>().AbilityCastTime;
                        randAttack = -1;
                    }
                    else
                    {
                        // 0 sets Att2, 1 sets Att3, and 2 leaves both cleared for the default
                        // swing.
                        int swingVariant = Random.Range(0, 3);

                        if (swingVariant == 0)
                        {
                            _animator.SetBool("Att2", true);
                        } else if (swingVariant == 1)
                        {
                            _animator.SetBool("Att3", true);
                        }


                        

                        _characterShoot.ShootStart();
                        _attackCooldownLeft = attackCooldown;
                        randAttack = -1;
                    }
                }
            }


        }
    }
}
