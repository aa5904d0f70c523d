/*
 * Drives one of three linked worms, numbered by Worm, that hand the fight to each other as health
 * falls. Worm 1 surfaces when its 16-unit ray sees a target, then below 0.76 burrows and surfaces
 * Worm 2, which below 0.51 hands over to Worm 3. Below 0.36, Worm 3 surfaces the first two and
 * sets their finalPhase, which disables their burrow checks. stayBurrowed blocks worm 1's own
 * unburrow and both burrow checks. Only an active worm attacks.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// 
	/// The Killer Worms enemy : 
	/// - three worms take turns unburrowing as their health drops
	/// - the active worm hooks, shoots or strikes with lightning
	/// Review the inspector for help on all the customizable parameters
	/// 
	/// </summary>

	//This is the Killer Worms enemy shooting script
	public class AIShootKillerWorms : AIShootOnSightExtended
	{
		private Health _health;

		public bool IsActive;
		public AIShootKillerWorms Worm1, Worm2, Worm3;
		public bool stayBurrowed;
		public int Worm = 1;
		public bool finalPhase;

		protected override void Start()
		{
			base.Start();
			_health = GetComponent<Health>();
		}

		protected override void UpdateHandler()
		{
			// Invulnerability follows IsActive on every update, so a burrowed worm cannot take
			// damage.
			base.UpdateHandler();

			if (IsActive)
			{
				_health.Invulnerable = false;
			}
			else
			{
				_health.Invulnerable = true;
			}
		}

		/// <summary>
		/// Called on a sibling worm during a handover; the cast time becomes its cooldown so it
		/// does not attack while rising.
		/// </summary>
		public void UnBurrow()
		{
			GetComponent<CharacterWormActivate>().Unburrow();
			_attackCooldownLeft = GetComponent<CharacterWormActivate>().AbilityCastTime;
		}

		protected override void AttackBehaviour()
		{
			RaycastHit2D raycast = MMDebug.RayCast(_raycastOrigin, _direction, 16, TargetLayerMask,Color.yellow, true);
			if (Worm == 1 && _attackCooldownLeft <= 0)
			{
				if (raycast && IsActive == false && stayBurrowed == false)
				{
					GetComponent<CharacterWormActivate>().Unburrow();
					_attackCooldownLeft = GetComponent<CharacterWormActivate>().AbilityCastTime;
				}
				if (IsActive == true && _health.LowerThan(0.76f) && finalPhase == false && stayBurrowed == false)
				{
					GetComponent<CharacterWormActivate>().Burrow();
					_attackCooldownLeft = GetComponent<CharacterWormActivate>().AbilityCastTime;
					Worm2.UnBurrow();
					stayBurrowed = true;
				}
			}
			if (Worm == 2 && _attackCooldownLeft <= 0 && IsActive == true 
						&& _health.LowerThan(0.51f) && finalPhase == false &&  stayBurrowed == false)
			{
				GetComponent<CharacterWormActivate>().Burrow();
				_attackCooldownLeft = GetComponent<CharacterWormActivate>().AbilityCastTime;
				Worm3.UnBurrow();
				stayBurrowed = true;
			}
			// Has no cooldown or stayBurrowed check, so it repeats each call until Worm1 reports
			// active.
			if (Worm == 3 && IsActive == true
						&& _health.LowerThan(0.36f) && Worm1.IsActive == false)
			{
				Worm1.UnBurrow();
				Worm2.UnBurrow();
				Worm1.finalPhase = true;
				Worm2.finalPhase = true;
			}
			// The handover checks above run even for burrowed worms; everything after this is
			// attack logic.
			if (IsActive == false) { return; }

			// Hook is only for worm 1 at four units or more, and its cooldown is set before the
			// shot block checks it.
			if (raycast && raycast.distance >= 4f && _attackCooldownLeft <= 0 
				&& _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && Worm == 1)
			{
				GetComponent<CharacterHook>().Hook();
				_attackCooldownLeft = GetComponent<CharacterHook>().AbilityCastTime;
			}

			//If the conditions to shoot are right, ready to shoot
			if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
					&& _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (Worm == 1 || Worm == 3)
				{
					_characterShoot.ShootStart(false);
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}
				if (Worm == 2)
				{
					GetComponent<CharacterLightningStrike>().Strike();
					_attackCooldownLeft = GetComponent<CharacterLightningStrike>().AbilityCastTime;
				}
			}
		}
	}

}
