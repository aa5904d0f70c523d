/*
 * Drives a boss that shoots a long-range fireball at distant targets and otherwise picks among a
 * rampage, fire breath and a melee attack. Its attacks pause during walk commands and during
 * rampage sleep.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component on an enemy and it'll shoot at the player when on sight
	/// Requires :
	/// - CharacterShoot2D
	/// - AIWalk2D
	/// </summary>
	public class AIShootCerberus : AIShootOnSightExtended
	{
		private AIWalkExtended _walk;
		private float _lastFireball;
		private CharacterRampage _rampage;
		protected override void Start ()
		{
			base.Start ();
			_walk = this.gameObject.GetComponent<AIWalkExtended>();
			_rampage = this.gameObject.GetComponent<CharacterRampage>();
		}
		/// <summary>
		/// A walk command lowers the weapon, while sleeping or about to sleep during a rampage
		/// keeps it poised. In both cases base.UpdateHandler is skipped for this update.
		/// </summary>
		protected override void UpdateHandler()
		{
			if (_walk.HasWalkCommand)
			{
				_characterShoot.PoisedToShoot=false;
				return;
			}
			if(_rampage.sleeping || _rampage.preSleep){
				_characterShoot.PoisedToShoot = true;
				return;
			}
			base.UpdateHandler();
		}
		protected override void AttackBehaviour()
		{
			// The fireball needs a hit farther than 8 units along a 25 unit ray. A miss gives a
			// distance of 0, so a miss never fires.
			RaycastHit2D _raycastFireball  = MMDebug.RayCast(_raycastOrigin,_direction,25,TargetLayerMask,Color.yellow,true);
			
			if (_raycastFireball.distance > 8 && _lastFireball <= 0  && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0 && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability4))
			{

				ShootSetup ();
				GetComponent<CharacterCerberusFireball>().Fireball();
				_attackCooldownLeft = GetComponent<CharacterCerberusFireball>().AbilityCastTime;
				randAttack = -1;
				// _lastFireball gets the cast time and counts down on each call, so the next
				// fireball waits at least that long.
				_lastFireball = GetComponent<CharacterCerberusFireball>().AbilityCastTime;

					
				
			}
			if(_lastFireball > 0) _lastFireball -= Time.deltaTime;
			if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0 && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Ability4))
			{
				ResetAnimationSpeed();
				ShootSetup ();

				if(randAttack == -1){

					// Random.Range(0,10) returns 0 to 9. A roll of 0 to 2 starts a rampage, 3 to 5
					// breathes fire and 6 to 9 makes a melee attack, whose animation variant is a
					// coin flip.
					randAttack = Random.Range(0,10);

				}	

				if(randAttack < 3){
					GetComponent<CharacterRampage>().Rampage();
					_attackCooldownLeft = GetComponent<CharacterRampage>().AbilityCastTime;
					randAttack = -1;
				}
				else if(randAttack < 6){
					GetComponent<CharacterBreatheFire>().Strike();
					_attackCooldownLeft = GetComponent<CharacterBreatheFire>().AbilityCastTime;
					randAttack = -1;
				}
				else {
					if (Random.Range(0,2) == 1)
					{
						_animator.SetBool("SecondMeleeAttack", true);
					}
					else
					{
						_animator.SetBool("SecondMeleeAttack", false);
					}
					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}
				

				
			}
		}
	}
}
