/*
 * Runs an enemy that screams at targets that stay close and casts a spirit storm on a timer.
 * Otherwise it blinks, strikes with lightning or shoots, chosen by a 0-99 roll. Blink jumps along
 * x past the target by CalculateBlinkDistance, which returns zero when an obstacle lies within
 * reach. A dead character skips all the attack logic.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	public class AIShootSilana : AIShootOnSightExtended
	{
		private AIWalkExtended _walk;
		public int ChanceForBlink = 30;
		public int ChanceForStrike = 30;
		public float SpiritStormEvery;
		public float TimeUntilScream = 3.0f;
		public GameObject TeleportEffect;
		public int BlinkDistance = 8;

		[MoreMountains.Tools.ReadOnly]
		public float timeInPersonalSpace;
		[MoreMountains.Tools.ReadOnly]
		public float timeUntilSpiritStorm;
		
		#region General Methods

		protected override void Start()
		{
			base.Start();
			_walk = GetComponent<AIWalkExtended>();
		}

		protected override void UpdateHandler()
		{
			base.UpdateHandler();
		}

		#endregion General Methods

		protected override void AttackBehaviour()
		{
			if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
			{
				return;
			}
			if (_raycast && _raycast.distance <= 3f)
			{
				timeInPersonalSpace += Time.deltaTime;
				// Scream sets the cooldown first, so the shared attack block below waits for it.
				if (timeInPersonalSpace >= TimeUntilScream && _attackCooldownLeft <= 0f)
				{
					timeInPersonalSpace = 0;
					GetComponent<CharacterBansheeScream>().Scream();
					_attackCooldownLeft = GetComponent<CharacterBansheeScream>().AbilityCastTime;
				}
			}
			
			if (_raycast)
			{
				// Keeps growing while the target is seen, so once the attack gate opens, a due
				// storm takes priority over the roll.
				timeUntilSpiritStorm += Time.deltaTime;
			}
			if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
			    && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();

				ShootSetup();
				if (randAttack == -1)
				{
					randAttack = Random.Range(0, 100);
				}
				if (timeUntilSpiritStorm >= SpiritStormEvery)
				{
					GetComponent<CharacterSpiritStorm>().Storm();
					_attackCooldownLeft = GetComponent<CharacterSpiritStorm>().AbilityCastTime;
					randAttack = -1;
					timeUntilSpiritStorm = 0;
				}
				else if (randAttack < ChanceForBlink)
				{
					Blink();
					_attackCooldownLeft = 0.3f;
					// With the default chances, 70 sends the next pick past blink and strike to a
					// plain shot. The storm is also pushed one second later.
					randAttack = 70;
					timeUntilSpiritStorm -= 1;
				}
				else if (randAttack < ChanceForBlink + ChanceForStrike && _raycast.distance <= 2f)
				{
					// Lightning needs the target within two units; a roll of 30-59 at a greater
					// distance falls through to a plain shot.
					GetComponent<CharacterLightningStrike>().Strike();
					_attackCooldownLeft = GetComponent<CharacterLightningStrike>().AbilityCastTime;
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

		private void Blink()
		{
			int side = 1;
			GameObject t = Instantiate(TeleportEffect);
			t.transform.position = transform.position;
			if (GetComponentInParent<Character>().IsFacingRight == false) { //If he's facing left, give the VFX a small push temporarily
				side = -1;
			}
			t.transform.position += new Vector3(0 * side, 2f, 0);
			transform.position = new Vector3(transform.position.x + CalculateBlinkDistance(), transform.position.y, transform.position.z);
		}
		
		/// <summary>
		/// Blinks to the target object. 
		/// </summary>
		private void BlinkTo(Transform trans)
		{
			int side = 1;
			GameObject t = Instantiate(TeleportEffect);
			t.transform.position = transform.position;
			if (GetComponentInParent<Character>().IsFacingRight == false) { //If he's facing left, give the VFX a small push temporarily
				side = -1;
			}
			t.transform.position += new Vector3(0 * side, 2f, 0);
			// Moves to the x of the given transform, keeping its own y and z.
			transform.position = new Vector3(trans.position.x, transform.position.y, transform.position.z);
		}

		//This function will detect if there's a wall, which caused him to get stuck. 
		//if he sees a target afterwards, he is able to pass through
		public float CalculateBlinkDistance()
		{
			float distanceToTarget = _raycast.distance;
			float maxDistance = 3f;
			// Casts against the obstacle layer for the target distance plus three. It overwrites
			// _raycast with that result, so later reads see the obstacle hit instead of the
			// target.
			_raycast = MMDebug.RayCast(_raycastOrigin, _character.IsFacingRight ? Vector2.right : Vector2.left, _raycast.distance + maxDistance, _walk.MoveOnSightObstaclesLayer, Color.yellow, true);
			if (_raycast)
			{
				Debug.Log("Hit a wall");
				maxDistance = -distanceToTarget;
			}

			// Example facing right with the target 5 units away: no obstacle gives 8, landing
			// three units past the target; an obstacle sets maxDistance to -5, giving 0 and no
			// move.
			return (distanceToTarget + maxDistance) * (_character.IsFacingRight ? 1 : -1);
		}
	}

}
