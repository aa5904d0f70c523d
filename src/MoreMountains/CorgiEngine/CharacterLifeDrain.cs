/*
 * Lets a character drain the first player's health once per second while healing itself. Drain
 * starts the cast in Ability4 and ApplyDrainLife shows the beam and sets the tick count.
 * ProcessAbility then runs the ticks each frame and ends the drain on the countdown, on the
 * player's death, or when the drainer loses health between ticks.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to drain the player's life to heal itself
	/// </summary>
	public class CharacterLifeDrain : CharacterAbility 
	{
		/// <summary>
		/// Health taken from the player on each tick, and the base that the heal per tick is scaled
		/// from.
		/// </summary>
		public int Damage = 50;
		/// <summary>
		/// Multiplier on Damage: with Damage 50 and HealAmount 0.5, each tick heals 25.
		/// </summary>
		public float HealAmount = 1f;
		public float AbilityCastTime;
		
		public GameObject DrainBeam;
		public GameObject DrainHotspot;

		private float _timeElapsed;
		private float TimeLeft;
		private float healAmount;
		private Health _playerHealth;
		/// <summary>
		/// The drainer's health, recorded at the start and after each tick; any drop below it ends
		/// the drain.
		/// </summary>
		private int breakThreshold = 0;


		public override string HelpBoxText() { return "BOSS ABILITY - Knockback Shot (For Skeleton Archer boss)"; }
        

		protected override void Initialization()
		{
			base.Initialization();
			_timeElapsed = 0;
			// Cached once at startup from the first entry of the level's player list.
			_playerHealth = LevelManager.Instance.Players[0].GetComponent<Health>();
		}

        public override void ProcessAbility()
        {
            base.ProcessAbility();

            if (_movement.CurrentState == CharacterStates.MovementStates.Ability4)
            {
               _timeElapsed += Time.deltaTime;
			   DrainHotspot.transform.position = _playerHealth.transform.position + Vector3.up * 2;
			   if (_timeElapsed >= 1)	
			   {
					// The cast truncates the heal, so 16.5 heals 16, while the floating text below
					// shows the untruncated value.
					_health.CurrentHealth += (int)healAmount;
					breakThreshold = _health.CurrentHealth;
					_playerHealth.Damage(Damage, this.gameObject, 0.0f, 0.0f, true);
					GUIManager.Instance.FloatingText(string.Empty + healAmount, _character.transform, new Color(0.24313726f, 0.8666667f, 0.2901961f));
					_health.UpdateHealthBar();
					TimeLeft--;
					_timeElapsed = 0;
				}
				// TimeLeft counts the ticks left and _timeElapsed restarts at zero after each one.
				// With AbilityCastTime 4, TimeLeft starts at 3, reaches 0 on the third tick, and
				// this check ends the drain right after that tick.
				if (_timeElapsed >= TimeLeft || _playerHealth.CurrentHealth <= 0 || breakThreshold > _health.CurrentHealth)
				{
					DrainBeam.SetActive(false);
					EndAbility();
					// Needs an AIShootOnSightExtended on the same object.
					GetComponent<AIShootOnSightExtended>()._attackCooldownLeft = 1;
				}
				
            } 
        }

        public virtual void Drain()
		{
			if (!AbilityPermitted 
				|| !IsOurStateOkay() 
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			// Ability4 is not in the guard, so a call during an active drain goes through and
			// resets healAmount, TimeLeft and breakThreshold; _timeElapsed is not reset here.
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);

			PlayAbilityStartSfx();
			healAmount = Damage * HealAmount;
			ApplyDrainLife();
			breakThreshold = _health.CurrentHealth;
			DrainBeam.transform.position =  transform.position + Vector3.up * 3;

		}

		public void ApplyDrainLife()
		{
			PlayAbilityUsedSfx();
			DrainBeam.SetActive(true);
			DrainHotspot.transform.position = LevelManager.Instance.Players[0].transform.position + Vector3.up * 2;
			TimeLeft = AbilityCastTime-1;
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("DrainLife", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "DrainLife", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);
		}
	}
}
