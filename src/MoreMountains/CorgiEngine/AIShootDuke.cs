/*
 * Runs a boss that alternates between fighting on foot and sitting out a cannon barrage run by a
 * linked AIShootCaptainMagpie. Switch blinks him to ShipPoint, makes him invulnerable and parks
 * the attack cooldown at float.MaxValue. BlinkBack later returns him to his start position, clears
 * invulnerability and sets a short cooldown. While CptMagpie.CannonShooting is false, the
 * per-frame update stops before the base logic. AttackBehaviour flags the captain when health
 * crosses a threshold or reaches zero, and on foot cycles sword, roll-and-pistol, then sword
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	public class AIShootDuke : AIShootOnSightExtended
	{
		public GameObject PistolGO, SwordGO;
		#region Cannon Barrage Fields

		[Header("Cannon Barrage Params")]
		public GameObject TeleportEffect;
		public GameObject ShipPoint;
		public AIShootCaptainMagpie CptMagpie;

		protected Vector3 _initialPos;
		protected float _initialShootDistance;
		private bool _switchWeapons;
		protected Health _health;

		public float PistolShootDistance = 10.0f;

		#endregion Cannon Barrage Fields

		#region General Methods

		protected override void Start()
		{
			base.Start();

			// Captured before any pistol swap so the sword range can be restored; AttackBehaviour
			// compares ShootDistance against it to tell which weapon is out.
			_initialShootDistance = ShootDistance;

			_initialPos = transform.position;
			_health = GetComponent<Health>();

			// The fight opens with the blink to ShipPoint.
			Switch();
		}

		protected override void UpdateHandler()
		{
			if (_health.CurrentHealth <= 0 && CptMagpie.DukeIsDead == false)
			{
				CptMagpie.DukeIsDead = true;
			}
			if (CptMagpie.CannonShooting == false)
			{
				_characterShoot.PoisedToShoot = true;
				return;
			}

			base.UpdateHandler();
		}

		public void ResetFight()
		{
			_health.ResetHealthToMaxHealth();
			Switch();
		}

		#endregion General Methods

		#region Cannon Barrage Methods

		public void Switch()
		{
			//Switch to cannon barrage (transition to ship)
			BlinkTo(ShipPoint.transform.position);
			// float.MaxValue keeps every attack gate below closed, since each needs a cooldown of
			// zero or less, until another assignment such as the one in GetDukeInAction.
			_attackCooldownLeft = float.MaxValue;
			_characterShoot.PoisedToShoot = true;
		}

		private bool TimeToGo()
		{
			if (_health.LowerThan(0.67f) && CptMagpie._dukeTwice == false)
			{
				return true;
			}
			if (_health.LowerThan(0.34f) && CptMagpie._dukeThird == false)
			{
				return true;
			}
			return false;
		}

		#endregion Cannon Barrage Methods

		protected override void AttackBehaviour()
		{
			//End barrage if Duke is dead
			if (_health.CurrentHealth <= 0f && CptMagpie.EndCannonBarrage == false)
			{
				CptMagpie.EndCannonBarrage = true;
			}

			// The health thresholds come from TimeToGo, and the captain is flagged one second
			// later through GetMagpieInAction.
			if (_health.CurrentHealth > 0 && TimeToGo() && CptMagpie.CannonShooting && _attackCooldownLeft <= 0.0f)
			{
				Debug.Log("getting magpie back");
				Switch();
				StartCoroutine(GetMagpieInAction(1.0f));
			}
			// Runs before the shot block and sets a 0.2 cooldown, so swapping back to the sword
			// never fires a shot in the same call.
			if (_attackCooldownLeft <= 0.0f && _switchWeapons)
			{
				_characterShoot.ChangeWeapon(_characterShoot.SwordWeapon);
				ShootDistance = _initialShootDistance;
				_switchWeapons = false;
				_attackCooldownLeft = 0.2f;
				PistolGO.SetActive(false);
				SwordGO.SetActive(true);
			}
			if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
				    && _attackCooldownLeft <= 0.0f)
			{
				ResetAnimationSpeed();

				ShootSetup();

				// Random.Range(0, 4) yields 0 to 3, so one sword-range attack in four becomes a
				// flip, roll and pistol swap instead of a shot.
				if (Random.Range(0, 4) == 1 && ShootDistance == _initialShootDistance)
				{
					_character.Flip();
					GetComponent<CharacterRoll>().ForceRoll();
					_attackCooldownLeft = 0.5f;
					_characterShoot.ChangeWeapon(_characterShoot.BowWeapon);
					ShootDistance = PistolShootDistance;
					PistolGO.SetActive(true);
					SwordGO.SetActive(false);
				}
				else
				{
					_characterShoot.ShootStart(false);
					_attackCooldownLeft = attackCooldown;
					// The first shot at pistol range restores sword range and queues the swap back
					// for the next ready call.
					if (ShootDistance == PistolShootDistance)
					{
						_switchWeapons = true;
						ShootDistance = _initialShootDistance;
					}
				}
			}
		}
		private IEnumerator GetMagpieInAction(float duration)
		{
			yield return new WaitForSeconds(duration);

			CptMagpie.EndCannonBarrage = true;
		}

		public void BlinkBack()
		{
			StartCoroutine(GetDukeInAction(1.0f));
		}
		private IEnumerator GetDukeInAction(float duration)
		{
			yield return new WaitForSeconds(duration);

			BlinkTo(_initialPos);

			GUIManager.Instance.FloatingText("Aye, aye, Cap'n!", transform);
			_attackCooldownLeft = 0.5f;
			_health.Invulnerable = false;
		}

		/// <summary>
		/// Blinks to the target object. 
		/// </summary>
		public void BlinkTo(Vector3 target)
		{
			int side = 1;
			GameObject t = Instantiate(TeleportEffect);
			t.transform.position = transform.position;
			if (GetComponentInParent<Character>().IsFacingRight == false)
			{ //If he's facing left, give the VFX a small push temporarily
				side = -1;
			}
			// Lifts the effect two units above the spot being left.
			t.transform.position += new Vector3(0 * side, 2f, 0);
			// Only x and z come from the target; the current height is kept.
			transform.position = new Vector3(target.x, transform.position.y, target.z);

			// Cleared again by GetDukeInAction once BlinkBack runs.
			_health.Invulnerable = true;
		}
	}
}
