using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// 
	/// The Juggernaut enemy : 
	/// - charges at targets that are far away
	/// - uses fissure, eruption or a basic attack on targets in range
	/// Review the inspector for help on all the customizable parameters
	/// 
	/// </summary>

	//This is the Juggernaut enemy shooting script
	public class AIShootJuggernaut : AIShootOnSightExtended
	{
		private bool specialAttack = false;
		private CharacterEnrage _enrage;
		private AIWalkExtended _walk;
		private CharacterJuggernautCharge jcharge;
		protected override void Start()
		{
			base.Start();
			_enrage = GetComponent<CharacterEnrage>();
			_walk = GetComponent<AIWalkExtended>();
			jcharge = GetComponent<CharacterJuggernautCharge>();
			randAttack = -1;
		}

		protected override void UpdateHandler()
		{
			if (_walk.HasWalkCommand)
			{
				_characterShoot.PoisedToShoot = false;
				return;
			}
			// After a charge, force the poised state so the next attack can follow.
			if (jcharge.postCharge == true)
			{
				_characterShoot.PoisedToShoot = true;
			}
			base.UpdateHandler();
		}

		protected override void AttackBehaviour()
		{
			// A second ray with the longer walk view distance, used to spot far targets for the
			// charge.
			RaycastHit2D raycastCharge = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask,Color.yellow, true);
			// Charges only beyond 2.5 times ShootDistance (25 units for 10), not during Ability4
			// and never while enraged.
			if (raycastCharge && raycastCharge.distance >= (ShootDistance * 2.5f) && _attackCooldownLeft <= 0
				&& _character.MovementState.CurrentState != CharacterStates.MovementStates.Ability4
				&& !_enrage.Enraged)
			{
				ShootSetup();
				GetComponent<CharacterJuggernautCharge>().JuggerCharge();
				_attackCooldownLeft = GetComponent<CharacterJuggernautCharge>().AbilityCastTime;
			}
			//Else if the conditions to shoot are right, ready to shoot
			else if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			         && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (randAttack == -1)
				{
					// Roll 0..9: 0-3 fissure (40%), 4-6 eruption (30%), 7-9 basic attack (30%).
					randAttack = Random.Range(0, 10);
				}
				if (randAttack < 4)
				{
					GetComponent<CharacterFissure>().Fissure();
					_attackCooldownLeft = GetComponent<CharacterFissure>().AbilityCastTime;
					randAttack = -1;
				}
				else if (randAttack < 7)
				{
					GetComponent<CharacterEruption>().Eruption();
					_attackCooldownLeft = GetComponent<CharacterEruption>().AbilityCastTime;
					randAttack = -1;
				}
				else
				{
					_characterShoot.ShootStart(false);
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}

			}

		}

		/// <summary>
		/// Lets other components override the remaining cooldown, in seconds.
		/// </summary>
		public void SetCooldown(float cd)
		{
			_attackCooldownLeft = cd;
		}
	}

}
