/*
 * Runs a melee enemy that chooses between whirlwind, enrage, cleave and a basic shot. A whirlwind
 * timer grows whenever the longer view-distance ray sees a target, and it takes priority once it
 * reaches WhirlwindEvery. After that, enrage gets a one-in-three chance below half health.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	//This is the Nuntrun enemy shooting script
	public class AIShootNuntrun : AIShootOnSightExtended
	{
		protected CharacterEnrage _enrage;
		protected Health _health;
		public float _timeToWhirlwind;
		public float WhirlwindEvery = 15.0f;
		private RaycastHit2D _raycastWhirlwind;

		#region General Methods

		protected override void Start()
		{
			base.Start();
			_enrage = GetComponent<CharacterEnrage>();
			_health = GetComponent<Health>();
			
		}
		
		#endregion General Methods
		
		protected override void AttackBehaviour()
		{
			_raycastWhirlwind = MMDebug.RayCast(_raycastOrigin, _direction,
				GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow, true);
			if (_raycastWhirlwind)
			{
				// Grows even out of shooting range and is cleared only when the whirlwind fires.
				_timeToWhirlwind += Time.deltaTime;
			}
			if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			         && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (_timeToWhirlwind >= WhirlwindEvery)
				{
					GetComponent<CharacterWhirlwind>().Whirl();
					// Uses AbilityCooldown, not the cast time, as the wait before the next attack.
					_attackCooldownLeft = GetComponent<CharacterWhirlwind>().AbilityCooldown;
					_timeToWhirlwind = 0;
				}
				else if (_health.LowerThan(0.5f) && _enrage.Enraged == false && Random.Range(0, 3) == 1)
				{
					GetComponent<CharacterEnrage>().Enrage();
					_attackCooldownLeft = 1.0f;
					randAttack = -1;
				}
				else
				{
					if (_enrage.Enraged)
					{
						// Being enraged forces the shot branch, which uses the enrage cooldown
						// instead of attackCooldown.
						randAttack = 9;
					}
					if (randAttack == -1)
					{
						// Above the 0.8 health threshold only plain shots are used; below it, a
						// roll of 0-3 out of 0-9 gives Cleave, a 40% chance.
						if (_health.LowerThan(0.8f))
						{
							randAttack = Random.Range(0, 10);
						}
						else
						{
							randAttack = 9;
						}
					}
					if (randAttack < 4)
					{
						GetComponent<CharacterCleave>().Cleave();
						_attackCooldownLeft = GetComponent<CharacterCleave>().AbilityCooldown;
						randAttack = -1;
					}
					else
					{
						if (_enrage.Enraged)
						{
							_characterShoot.ShootStart(false, _enrage.EnragedCooldownOnOtherAbilities);
							_attackCooldownLeft = _enrage.EnragedCooldownOnOtherAbilities;
						}
						else
						{
							_characterShoot.ShootStart(false);
							_attackCooldownLeft = attackCooldown;
						}
						randAttack = -1;

					}
				}
			}
		}
	}
}
