/*
 * Picks one attack at random when the foe sees a target, isn't being hit and its cooldown is over.
 * The list is rebuilt on every pick: two shot entries, plus a swing entry when UsesSwing is set. A
 * shot starts the shoot ability, may flag a power attack, and resets the cooldown to
 * attackCooldown. The swing calls the skeleton swing ability and sets the cooldown to that
 * ability's cast time.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this AI component to a character and it'll shoot when the player enters its sight
	/// </summary>
	public class AIShootUndeadWarrior : AIShootOnSightExtended 
	{
        /// <summary>
        /// Attack ids: 0 and 1 both mean a shot, and 2 means a swing. Holding two shot ids makes a
        /// shot twice as likely as the swing when all three are present.
        /// </summary>
        List<int> attacks;

        public bool UsesSwing;

		protected override void Start()
		{
            base.Start();
            
            attacks = new List<int>();
		}

		/// <summary>
		/// Every frame, determine if we should be moving or shooting
		/// </summary>
		protected override void AttackBehaviour()
		{
			
            if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();
                ShootSetup();
                _animator.SetBool("PowerAttack", false);

                attacks.Clear();
                attacks.Add(0);
                attacks.Add(1);

                if (UsesSwing)
                {
                    attacks.Add(2);
                }

                randAttack = attacks[Random.Range(0, attacks.Count)];


                if (randAttack == 0 || randAttack == 1)
                {
                    // Random.Range with ints excludes the upper bound, so this picks from 0, 1 and
                    // 2, and a power attack comes one time in three.
                    if (Random.Range(0, 3) == 1)
                    {
                        _animator.SetBool("PowerAttack", true);
                    }
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;

                }

                if (randAttack == 2)
                {
                    GetComponent<CharacterSkeletonSwing>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterSkeletonSwing>().AbilityCastTime;
                }
            }
		}
	}
}
