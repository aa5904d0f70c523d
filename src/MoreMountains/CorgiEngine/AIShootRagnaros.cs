/*
 * Runs an enemy that drops a meteor above the first player at set intervals, and otherwise picks a
 * weighted random attack while SpecialSight holds. MakeBigFire is a public helper that spawns a
 * fire effect under the parent Character.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	public class AIShootRagnaros : AIShootOnSightExtended
	{
		public float BarrageEvery;
		public float _timeToBarrage;
		public GameObject MeteorPrefab;
		public GameObject FireEffect;

		#region General Methods

		protected override void Start()
		{
			base.Start();
		}

		#endregion General Methods

		#region Miscellaneous Methods

		public void MakeBigFire()
		{
			GameObject fire = Instantiate(FireEffect);
			// Passing false for worldPositionStays keeps the prefab's local offset relative to the
			// character.
			fire.transform.SetParent(gameObject.GetComponentInParent<Character>().gameObject.transform, false);

		}

		#endregion Miscellaneous Methods
		
		protected override void AttackBehaviour()
		{
			//IntervalCounter
			if (SpecialSight && _character.MovementState.CurrentState != CharacterStates.MovementStates.Ability2)
			{
				// The barrage timer pauses while the character is in the Ability2 state.
				_timeToBarrage += Time.deltaTime;
			}

			if (_timeToBarrage >= BarrageEvery && _attackCooldownLeft <= 0.0f)
			{
				GameObject _meteor = Instantiate(MeteorPrefab);
				// Spawns 15 units above the player. This branch sets no cooldown, so an attack can
				// follow in the same call.
				_meteor.transform.position = LevelManager.Instance.Players[0].transform.position + Vector3.up * 15;
				_timeToBarrage = 0;
			}

			//If the conditions to attack are right, ready to attack
			if (SpecialSight && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			    && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (randAttack == -1)
				{
					// Over 0 to 9: 0-2 Submerge, 3-5 Breathe Fire, 6-9 plain shot.
					randAttack = Random.Range(0, 10);
				}
				if (randAttack < 3)
				{
					GetComponent<CharacterSubmergePlatform>().Submerge();
					_attackCooldownLeft = GetComponent<CharacterSubmergePlatform>().AbilityCastTime;
					randAttack = -1;
				}else if (randAttack < 6)
				{
					GetComponent<CharacterBreatheFire>().Strike();
					_attackCooldownLeft = GetComponent<CharacterBreatheFire>().AbilityCastTime;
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
