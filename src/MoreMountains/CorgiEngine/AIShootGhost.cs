using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// 
	/// The Ghost enemy : 
	/// - dashes at its target once its dash timer has run out
	/// Review the inspector for help on all the customizable parameters
	/// 
	/// </summary>
	
	//This is the Ghost enemy shooting script
	public class AIShootGhost : AIShootOnSightExtended
	{
		/// <summary>
		/// Ghost dashes once TimeTillDash reaches zero and is permanently invulnerable.
		/// </summary>
		private AIWalkExtended _walk;
		public float TimeTillDash;
		private bool doADash = false;

		protected override void Start()
		{
			base.Start();
			_walk = GetComponent<AIWalkExtended>();
			// Set once here; nothing in this class makes the Ghost vulnerable again.
			GetComponent<Health>().Invulnerable = true;
		}

		protected override void UpdateHandler()
		{
			// A pending walk command takes priority: no aiming and no dash countdown.
			if (_walk.HasWalkCommand)
			{
				_characterShoot.PoisedToShoot = false;
				return;
			}
			base.UpdateHandler();

			if (TimeTillDash > 0)
			{
				// Counts down only while not walking; it is never refilled, so after reaching zero
				// every ready cooldown may dash.
				TimeTillDash -= Time.deltaTime;
			}
		}

		protected override void AttackBehaviour()
		{
			
			//This code block basically calls the Dash method when conditions are met
			if (doADash && _attackCooldownLeft <= 0)
			{
				//Setup shooting
				ShootSetup();

				//Do the dash
				GetComponent<CharacterGhostDash>().Dash();
				// Cooldown equals the dash cast time, so the next decision waits for the dash to
				// finish.
				_attackCooldownLeft = GetComponent<CharacterGhostDash>().AbilityCastTime;

				//Reset randAttack
				randAttack = -1;

				//Reset the dash bool
				doADash = false;
			}
			//Else if the conditions to dash are right, ready to dash
			else if (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			         && _attackCooldownLeft <= 0 && TimeTillDash <= 0)
			{
				ResetAnimationSpeed();
				// Arms the dash for the next AttackBehaviour call rather than dashing now.
				doADash = true;
			}			
		}
	}
}
