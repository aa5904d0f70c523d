/*
 * Runs an enemy that measures how long the first player stays nearby to trigger an area attack,
 * and otherwise fires a knockback shot. It also switches a saw object on for SawDuration seconds
 * every SawCooldown seconds. Both timers advance only while AttackBehaviour runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{

	//This is the Magrath enemy shooting script
	public class AIShootMagrath : AIShootOnSightExtended
	{
		private AIWalkExtended _walk;
		public float TimeToMiniAoe;
		private float _timeToMiniAoe;
		public GameObject SawObject;
		private float _sawCD;
		private bool queueStrike = false;
		public float SawDuration = 5f;
		public float SawCooldown = 10f;

		private Character _player;

		protected override void Start()
		{
			base.Start();
			_walk = GetComponent<AIWalkExtended>();
			randAttack = -1;
			// Caches the first player; the proximity check reads its x position on every call.
			_player = LevelManager.Instance.Players[0].GetComponent<Character>();
			SawObject.SetActive(false);
			_sawCD = SawCooldown;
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
			if (Mathf.Abs(_player.transform.position.x - this.transform.position.x) <= 5)
			{
				// Counts only horizontal distance, up to five units, so the player's height does
				// not matter.
				_timeToMiniAoe += Time.deltaTime;
			}
			
			if (_sawCD > 0)
			{
				_sawCD -= Time.deltaTime;
			}
			if (_sawCD <= 0)
			{
				SawObject.SetActive(true);
				// The countdown restarts as the saw turns on. With 10 and 5, the saw stays on for
				// five seconds and turns on again ten seconds after each start.
				_sawCD = SawCooldown;
				StartCoroutine(DisableSaw());
			}
			
			//Reset the timer when it reaches a threshold
			if (_timeToMiniAoe >= TimeToMiniAoe && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
			{
				_timeToMiniAoe = 0.0f;
				GetComponent<CharacterMagrathAoe>().Aoe();
				_attackCooldownLeft = GetComponent<CharacterMagrathAoe>().AbilityCastTime;
			}

			//Else if the conditions to shoot are right, ready to shoot
			else if (SpecialSight && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			         && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (randAttack == -1)
				{
					// Range(0, 3) yields 0 to 2, so the check below always picks the knockback
					// shot.
					randAttack = Random.Range(0, 3 );
				}
				if (randAttack < 3)
				{
					GetComponent<CharacterKnockbackShot>().KnockbackShot();
					_attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
					randAttack = -1;
				}
			}
		}

		IEnumerator DisableSaw()
		{
			yield return new WaitForSeconds(SawDuration);
			SawObject.SetActive(false);
		}
	}
}
