/*
 * Runs a timed, channelled storm. Storm enables each statue in Statues, enters Ability2 and resets
 * the timer. ProcessAbility adds frame time while in Ability2 and calls EndSpiritStorm once
 * SpiritStormDuration is reached. ApplySpiritStorm spawns the storm container above the character,
 * and InterruptStorm cuts the channel short by stunning and damaging the character. EndSpiritStorm
 * disables the statues, zeroes two AIShootSilana timers and ends the ability.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	public class CharacterSpiritStorm : CharacterAbility
	{
		public float AbilityCastTime = 10f;
		public float SpiritStormDuration = 10f;
		public int Damage = 50;
		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		[Header("Effect Area")]
		public Vector2 StormArea = new Vector2(-10f, 10f);
		public float SpiritStormHeight = 6f;
		public GameObject SpiritStormContainer;
		public GameObject TeleportSpot;

		private float _timeElapsed;
		private float _tick;
		public List<SilanaStatue> Statues;

		public override string HelpBoxText()
		{
			return "BOSS ABILITY - Spirit Storm for Silana";
		}

		protected override void Initialization()
		{
			base.Initialization();
			_timeElapsed = 0;
			_tick = 0;
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
            if (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
            {
				_timeElapsed += Time.deltaTime;
                if (_timeElapsed >= SpiritStormDuration)
                {
                    EndSpiritStorm();
                }
			}

		}


		////////BOSS BITS//////////
		public virtual void Storm()
		{
			// Ability2 is in this list, so Storm cannot restart while a storm is running.
			if ( (!AbilityPermitted)
				|| (!IsOurStateOkay())
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}
			
			foreach (SilanaStatue Statue in Statues)
			{ Statue.EnableStatue(this); } 
			_movement.ChangeState(CharacterStates.MovementStates.Ability2);
			_timeElapsed = 0f;
			_tick = 0;
			SetParticleEffects();
			PlayAbilityStartSfx();
		}
		public void ApplySpiritStorm()
		{
			PlayAbilityUsedSfx();
			GameObject _spiritStorm = Instantiate(SpiritStormContainer);
			// The container is placed straight above the character. At y = 2 with the default
			// height of 6, it spawns at y = 8, unparented.
			_spiritStorm.transform.position = transform.position + Vector3.up * SpiritStormHeight;
        }
		public void InterruptStorm(int damage)
        {
			// Setting the timer to the full duration matches the value a natural timeout would
			// reach. The character is then incapacitated for 1 s and damaged with no instigator
			// before the storm ends.
			_timeElapsed = SpiritStormDuration;
			GetComponent<Health>().Incapacitate(1f, true);
			GetComponent<Health>().Damage(damage, null, AbilityType.None);
			EndSpiritStorm();
		}

		public virtual void EndSpiritStorm()
        {
			foreach (SilanaStatue Statue in Statues)
			{ Statue.DisableStatue(); }
			// Requires an AIShootSilana on the same object; both of its timers are set to zero
			// when the storm ends.
			GetComponent<AIShootSilana>()._attackCooldownLeft = 0f;
			GetComponent<AIShootSilana>().timeUntilSpiritStorm = 0f;
			base.EndAbility();
        }

		/// <summary>
		/// Spawns the particle effects on the character
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject effect in Effects)
				{
					GameObject particle = Instantiate(effect);
					particle.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
				}
			}
		}



		////////ANIM/////////
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("SpiritStorm", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "SpiritStorm", _movement.CurrentState == CharacterStates.MovementStates.Ability2, _character._animatorParameters);
		}
	}
}
