using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Two-hit boss swing: ApplyStrike and ApplyStrike2 are animation events that enable one
	/// collider each, and EndStrike disables both.
	/// </summary>
	public class CharacterSkeletonSwing : CharacterAbility
	{
		public float AbilityCastTime;
		public int Damage = 150;

		public Collider2D StrikeArea;
		public Collider2D StrikeArea2;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		protected override void Initialization()
		{
			base.Initialization();
			// Damage is copied into the colliders once here, so changing Damage later has no
			// effect on them.
			InitializeDamageArea();
			// Starts with both areas off so the boss does not deal contact damage before it
			// swings.
			DisableDamageArea();
		}

		/// <summary>
		/// Sets the damage of both strike areas and makes them triggers.
		/// </summary>
		protected virtual void InitializeDamageArea()
		{
			// Both strike areas need a StaminaWeaponDamageOnTouch component, otherwise this line
			// throws.
			StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
			StrikeArea.isTrigger = true;
			StrikeArea2.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
			StrikeArea2.isTrigger = true;
        }

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// Jiggles only during Ability1, which lasts for the whole swing.
			if(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability1)
			{ Jiggle(); }
        }

		////////BOSS BITS//////////
		public virtual void Strike()
		{
			if ( (!AbilityPermitted)
					|| (!IsOurStateOkay())
					|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
							|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			
			PlayAbilityStartSfx();
		}
		public void ApplyStrike()
		{
			PlayAbilityUsedSfx();
			// The first area stays enabled through the second hit until EndStrike runs.
			EnableDamageArea();
			SetParticleEffects();
		}
		public void ApplyStrike2()
		{
			PlayAbilityUsedSfx();
			EnableDamageArea2();
			SetParticleEffects();
		}

		public void EndStrike()
		{
			base.EndAbility();
			// If EndStrike is never called, for example when the animation is interrupted, both
			// damage areas stay active.
			DisableDamageArea();
		}

		/// <summary>
		/// Enables the damage area.
		/// </summary>
		protected virtual void EnableDamageArea()
		{
			StrikeArea.enabled = true;
		}
		protected virtual void EnableDamageArea2()
		{
			StrikeArea2.enabled = true;
		}

		/// <summary>
		/// Disables the damage area.
		/// </summary>
		protected virtual void DisableDamageArea()
		{
			StrikeArea.enabled = false;
			StrikeArea2.enabled = false;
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

					int right = 1;
					if (!this.GetComponentInParent<Character>().IsFacingRight)
					{
						right = -1;
					}
					// Puts each effect three units in front of the character in the direction it
					// faces.
					particle.transform.position += new Vector3(3 * right, 0, 0);
				}
			}
		}




        ////////ANIM/////////
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Swing", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Swing", _movement.CurrentState == CharacterStates.MovementStates.Ability1, _character._animatorParameters);

		}
	}
}
