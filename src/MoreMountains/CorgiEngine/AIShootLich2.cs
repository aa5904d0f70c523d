/*
 * Runs a caster enemy that rolls away from a target kept within three units for TimeToRun seconds.
 * It fires one queued shot when the roll ends and otherwise casts a weighted random spell.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	//This is the Lich enemy shooting script
	public class AIShootLich2 : AIShootOnSightExtended
	{
		private AIWalkExtended _walk;
		public float TimeToRun;
		private float _timeToRun;
		private bool queueStrike = false;

		protected override void Start()
		{
			base.Start();
			_walk = GetComponent<AIWalkExtended>();
			randAttack = -1;
		}

		protected override void UpdateHandler()
		{
			if (_walk.HasWalkCommand)
			{
				_characterShoot.PoisedToShoot = false;
				return;
			}
			base.UpdateHandler();
		}

		protected override void AttackBehaviour()
		{
			//Count time the player is close to it
			if (_raycast && _raycast.distance <= 3f)
			{
				// Accumulates only while the target is within three units and is cleared only
				// after the roll fires.
				_timeToRun += Time.deltaTime;
			}
			//Reset the timer when it reaches a threshold
			if (_raycast && _raycast.distance <= 3f && _attackCooldownLeft <= 0
							&& _timeToRun >= TimeToRun)
			{
				// Because of the else-if chain, the roll has priority over both the queued shot
				// and the random pick.
				GetComponent<CharacterRoll>().ForceRoll();
				_attackCooldownLeft = 1.0f;
				ShootSetup();
				queueStrike = true;
				_timeToRun = 0.0f;
			}
			//AttackAfter runs (So it will attack after that enemy lich runs away)
			else if (queueStrike && _attackCooldownLeft <= 0
						&& _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
			{
				// The queued shot needs the roll's one-second cooldown to expire and the Rolling
				// state to end.
				ResetAnimationSpeed();
				ShootSetup();
				_characterShoot.ShootStart(false);
				_attackCooldownLeft = attackCooldown;
				randAttack = -1;
				queueStrike = false;
			}
			else if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			         && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				// -1 means no pick is pending, and each branch resets it. Over 0 to 9: 0-1 Frozen
				// Tomb (20%), 2-4 Flash Freeze (30%), 5-7 Arrow Rain (30%), 8-9 plain shot (20%).
				if (randAttack == -1)
				{
					randAttack = Random.Range(0, 10);
				}
				if (randAttack < 2)
				{
					GetComponent<CharacterFrozenTomb>().FrozenTomb();
					_attackCooldownLeft = GetComponent<CharacterFrozenTomb>().AbilityCastTime;
					randAttack = -1;
				}
				else if (randAttack < 5)
				{
					GetComponent<CharacterFlashFreeze>().Freeze();
					_attackCooldownLeft = GetComponent<CharacterFlashFreeze>().AbilityCastTime;
					randAttack = -1;
				}
				else if (randAttack < 8)
				{
					GetComponent<CharacterArrowRain>().ArrowRain();
					_attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;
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
	}

}
