/*
 * Drives a boss that attacks once its target is in sight and its cooldown has run out. While
 * enraged it fires shortened-cooldown shots; otherwise it picks an attack from a random roll. Walk
 * commands lower the weapon and skip the base update.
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
	public class AIShootCyclops : AIShootOnSightExtended
	{ 
		bool specialAttack;
		private CharacterEnrage _enrage;
		private AIWalkExtended _walk;
		private CharacterSummonSkeleton _css;
		protected override void Start ()
		{
			base.Start ();
			_enrage = this.gameObject.GetComponent<CharacterEnrage>();
			_walk = this.GetComponent<AIWalkExtended>();
			_css = this.GetComponent<CharacterSummonSkeleton>();
			randAttack = -1;
		}
		protected override void UpdateHandler()
		{
			if (_walk.HasWalkCommand)
			{
				_characterShoot.PoisedToShoot=false;
				return;
			}
			base.UpdateHandler();
		}
		protected override void AttackBehaviour()
		{
			if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();
				ShootSetup ();

				// While enraged, every attack is a normal shot that uses
				// EnragedCooldownOnOtherAbilities as both its cooldown and the ShootStart
				// argument, and no roll is drawn.
				if(_enrage.Enraged){
					_characterShoot.ShootStart(false,_enrage.EnragedCooldownOnOtherAbilities);
					_attackCooldownLeft = _enrage.EnragedCooldownOnOtherAbilities;
					randAttack = -1;
					return;
				}				

				if(randAttack == -1){

					// Random.Range(6,11) returns 6 to 10. A roll of 6 or 7 uses the laser sight
					// and 8 to 10 fires a normal shot.
					randAttack = Random.Range(6,11);
					}

				if(randAttack < 4){

					GetComponent<CharacterFissure>().Fissure();
					_attackCooldownLeft = GetComponent<CharacterFissure>().AbilityCastTime;
					randAttack = -1;
				}
				else if(randAttack < 6){

					GetComponent<CharacterEnrage>().Enrage();
					_attackCooldownLeft = GetComponent<CharacterEnrage>().AbilityCastTime;
					randAttack = -1;
				}
				else if(randAttack < 8){

					GetComponent<CharacterLaserSight>().Laser();
					_attackCooldownLeft = GetComponent<CharacterLaserSight>().AbilityCastTime;
					randAttack = -1;
				}
				else {

					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;

				}

			}
		}
        /// <summary>
        /// Sets the remaining cooldown directly. A value of 0 lets the next in-sight update attack
        /// at once.
        /// </summary>
        public void SetCooldown(float cd)
        {
            _attackCooldownLeft = cd;
        }
	}
}
