/*
 * Runs a caster enemy that escapes from targets that stay close and otherwise picks a weighted
 * random spell. Time spent with the target within three units accumulates. Past TimeToRun it
 * forces a roll, then fires a queued shot once the roll ends.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	//This is the Lich enemy shooting script
	public class AIShootLich : AIShootOnSightExtended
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
				// Not reset when the target leaves, so short close visits add up across calls.
				_timeToRun += Time.deltaTime;
			}
			//Reset the timer when it reaches a threshold
			if (_raycast && _raycast.distance <= 3f && _attackCooldownLeft <= 0
							&& _timeToRun >= TimeToRun)
			{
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
				// The queued shot waits for the one-second cooldown and for the roll state to end,
				// and it takes priority over a new random pick.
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
				// -1 marks no pending pick, and every branch below resets it, so each attack rolls
				// afresh. Over 0 to 9: 0-2 Frozen Tomb, 3-5 Flash Freeze, 6-7 Frost Armor, 8-9
				// plain shot.
				if (randAttack == -1)
				{
					randAttack = Random.Range(0, 10);
				}
				if (randAttack < 3)
				{
					GetComponent<CharacterFrozenTomb>().FrozenTomb();
					_attackCooldownLeft = GetComponent<CharacterFrozenTomb>().AbilityCastTime;
					randAttack = -1;
				}
				else if (randAttack < 6)
				{
					GetComponent<CharacterFlashFreeze>().Freeze();
					_attackCooldownLeft = GetComponent<CharacterFlashFreeze>().AbilityCastTime;
					randAttack = -1;
				}
				else if (randAttack < 8)
				{
					// With the armor already up, this roll falls back to a plain shot instead of
					// recasting.
					if (GetComponent<CharacterFrostArmor>().IsProtected == true)
					{
						_characterShoot.ShootStart(false);
						_attackCooldownLeft = attackCooldown;
						randAttack = -1;
					}
					else
					{
						GetComponent<CharacterFrostArmor>().FrostArmor();
						_attackCooldownLeft = GetComponent<CharacterFrostArmor>().AbilityCastTime;
						randAttack = -1;
					}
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
