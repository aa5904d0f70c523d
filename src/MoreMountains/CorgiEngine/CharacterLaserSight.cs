/*
 * Laser enters the Ability4 movement state and starts the beam at once through ApplyLaserSight,
 * which resets the timers. While in Ability4, ProcessAbility keeps Hotspot 2 units above the first
 * player and deals Damage to that player once per accumulated second, counting TimeLeft down by
 * one on each tick. When TimeLeft runs out or the player's health reaches zero, it hides the beam,
 * ends the ability and sets the AIShootOnSightExtended cooldown to 1.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterLaserSight : CharacterAbility {

		public float AbilityCastTime;

		public int Damage = 50;

		public GameObject Beam;
        public GameObject Hotspot;


		public float Duration;

		private Health _playerHealth;

		private float _timeElapsed;

		private float TimeLeft;

		private int breakThreshold;

		protected override void Initialization()
        {
	        base.Initialization();
			_timeElapsed = 0;

			// Cached once, so the player must already be in LevelManager.Instance.Players when
			// this ability initializes.
			_playerHealth = LevelManager.Instance.Players[0].GetComponent<Health> ();
		}

	    public override void ProcessAbility()
	    {
			base.ProcessAbility();

			if (_movement.CurrentState == CharacterStates.MovementStates.Ability4)
			{
				_timeElapsed += Time.deltaTime;

				// Move hotspot with player
				Hotspot.transform.position = _playerHealth.transform.position + Vector3.up*2f;

				//On Tick
				if (_timeElapsed >= 1f)
				{
					//Deal burn damage periodically
					_playerHealth.Damage(Damage, gameObject, AbilityType.NoDirection);
					TimeLeft -= 1f;
					// Reset to zero rather than reduced by one, so any time past the full second
					// is dropped and ticks are never shorter than a second.
					_timeElapsed = 0;
				}
				// end beam if timer is up or player is dead
				if (TimeLeft <= 0 || _playerHealth.CurrentHealth <= 0)
				{
					// Trace: Duration 3 gives ticks at about 1, 2 and 3 seconds, three hits of 50
					// by default, after which TimeLeft is 0 and the beam ends. Duration 2.5 also
					// gives three hits, ending at -0.5. Duration 0 ends on the first frame with no
					// damage.
					Beam.SetActive (false);
					EndAbility();
                    GetComponent<AIShootOnSightExtended>()._attackCooldownLeft = 1f;
				}
			}
		}

		public virtual void Laser()
	    {
            // if the ability is unauthorized (on cooldown, not grounded, etc), we do nothing and exit
            if ((!AbilityPermitted) // if the ability is not permitted
                || (!IsOurStateOkay()) || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
            {
                return;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Ability4);
			

			// we play our sounds fx
			PlayAbilityStartSfx();

			// Called directly, so the beam and the countdown start in the same frame as the state
			// change.
			ApplyLaserSight();

            breakThreshold = _health.CurrentHealth;

            // Runs after ApplyLaserSight, so the beam is already active when it is placed 3 units
            // above the caster.
            Beam.transform.position = transform.position + Vector3.up * 3f;
		}

		public void ApplyLaserSight()
		{
			PlayAbilityUsedSfx();
			Beam.SetActive (true);
			Hotspot.transform.position = LevelManager.Instance.Players[0].transform.position + Vector3.up*2f;
			TimeLeft = Duration;
			_timeElapsed = 0;
		}

		protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("Laser", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "Laser", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);  
	    }
	}
}
