/*
 * Drives a boss that, when its target is in sight and its cooldown is done, rolls among a scythe
 * throw, an airborne slam, summoning ghouls and a normal shot.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component on an enemy and it'll shoot at the player when on sight
	/// Requires :
	/// - CharacterShoot2D
	/// - AIWalk2D
	/// </summary>
	public class AIShootDeathAngel : AIShootOnSightExtended
	{ 

		protected override void AttackBehaviour()
		{
			if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();
				

				if(randAttack == -1){

					// Random.Range(0,10) returns 0 to 9. A roll of 0 to 2 throws the scythe, 3 or
					// 4 slams, 5 or 6 summons ghouls and 7 to 9 shoots; ShootSetup runs only for
					// the shot.
					randAttack = Random.Range(0,10);

				}	

				if(randAttack < 3){

					GetComponent<CharacterScytheThrow>().Throw();
					_attackCooldownLeft = GetComponent<CharacterScytheThrow>().AbilityCastTime;
					randAttack = -1;
				}
				else if(randAttack < 5){

					GetComponent<CharacterAirborneSlam>().Airborne();
					_attackCooldownLeft = GetComponent<CharacterAirborneSlam>().AbilityCastTime;
					randAttack = -1;
				}
				else if(randAttack < 7){
					GetComponent<CharacterSummonGhouls>().SummonGhouls();
					_attackCooldownLeft = GetComponent<CharacterSummonGhouls>().AbilityCastTime;
					randAttack = -1;
				}
				else {
					ShootSetup ();
					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;

				}

			}
		}
	}
}
