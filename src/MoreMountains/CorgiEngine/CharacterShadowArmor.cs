/*
 * Gives the character a timed shield. ShadowArmor runs only when the ability is permitted and none
 * of the Ability1–3 states is active; it then switches to Ability1 and plays the start sound.
 * ShadowArmorApplyEffect spawns the effect prefabs, shows ShieldEffect and sets isActive, and a
 * coroutine clears both after ArmorDuration seconds. While isActive is set, ProcessAbility jiggles
 * the character each cycle. The animator's ShadowArmor bool follows the Ability1 state, not
 * isActive.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	public class CharacterShadowArmor : CharacterAbility
	{
		public float AbilityCastTime;
		public float ArmorDuration = 5f;
		

		public List<GameObject> Effects;


		public GameObject ShieldEffect;

		public bool isActive;

		public override string HelpBoxText()
		{
			return "BOSS ABILITY - Summon Totem";
		}

		protected override void Initialization()
		{
			base.Initialization();
			// The shield stays hidden until the effect is applied; ShieldEffect must be assigned
			// or this line throws.
			ShieldEffect.SetActive(false);
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();

			if(isActive)
			{ Jiggle(); }
        }


		////////BOSS BITS//////////
		public virtual void ShadowArmor()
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
		public void ShadowArmorApplyEffect()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			ShieldEffect.SetActive(true);
			isActive = true;
			// Each call starts its own timer. If the effect is applied twice, the first timer
			// hides the shield before the second duration has run out.
			StartCoroutine(CancelArmor());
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
					// Parenting with worldPositionStays false keeps each prefab's local offset
					// relative to the character.
					particle.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
				}
			}
		}

		private IEnumerator CancelArmor()
		{
			// With the default of 5, the shield and the jiggle last 5 seconds from
			// ShadowArmorApplyEffect, whatever the movement state does meanwhile.
			yield return new WaitForSeconds(ArmorDuration);
			ShieldEffect.SetActive(false);
			isActive = false;
		}


        ////////ANIM/////////
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("ShadowArmor", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "ShadowArmor", _movement.CurrentState == CharacterStates.MovementStates.Ability1, _character._animatorParameters);

		}
	}
}
