/*
 * Runs an enemy that mixes a rare long-range knockback shot with a weighted random attack. It also
 * handles animator flags raised by animation events for a two-part attack. SecondAttackAnimation
 * clears ShootAnimOverride and sets SecondShootAnim, which both FinishSecondAttack and a
 * two-second coroutine clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{

	public class AIShootOverlord : AIShootOnSightExtended
	{
		#region General Methods

		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Called by the Animation Event to make the animator switch to the second attack animation
		/// </summary>
		public void SecondAttackAnimation()
		{
			_animator.SetBool("ShootAnimOverride", false);
			_animator.SetBool("SecondShootAnim", true);
			StartCoroutine(FSA());
		}

		/// <summary>
		/// Called by the Animation Event to make the animator go back to idle
		/// </summary>
		public void FinishSecondAttack()
		{
			_animator.SetBool("SecondShootAnim", false);
		}

		IEnumerator FSA()
		{
			// Clears the flag after two seconds even if FinishSecondAttack never runs.
			yield return new WaitForSeconds(2);
			_animator.SetBool("SecondShootAnim", false);
		}
		
		#endregion General Methods
		
		protected override void AttackBehaviour()
		{
			RaycastHit2D raycastCharge = MMDebug.RayCast(_raycastOrigin, _direction, GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);

			// Range(0, 1000) below 20 gives a 2% chance per ready call while the target is six
			// units or more away.
			if (raycastCharge && raycastCharge.distance >= 6f && _attackCooldownLeft <= 0 && 
				Random.Range(0, 1000) < 20)
			{
				ShootSetup();
				GetComponent<CharacterKnockbackShot>().KnockbackShot();
				// This cooldown is set before the attack block below checks it.
				_attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
			}
			//If the conditions to attack are right, ready to attack
			if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			    && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				// Rolled fresh each time: 0-2 Spear Prison (20%), 3-6 Skeleton Swing (about 27%),
				// 7-8 Arrow Rain (about 13%), 9-14 plain shot (40%).
				randAttack = Random.Range(0, 15);
				if (randAttack < 3)
				{
					GetComponent<CharacterSpearPrison>().Prison();
					_attackCooldownLeft = GetComponent<CharacterSpearPrison>().AbilityCastTime;
				}else if (randAttack < 7)
				{
					GetComponent<CharacterSkeletonSwing>().Strike();
					_attackCooldownLeft = GetComponent<CharacterSkeletonSwing>().AbilityCastTime;
				}else if (randAttack < 9)
				{
					GetComponent<CharacterArrowRain>().ArrowRain();
					_attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;
				}
				else
				{
					_characterShoot.ShootStart(false);
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}
				
			}

		}
	}
}
