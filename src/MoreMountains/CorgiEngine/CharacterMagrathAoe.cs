using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to perform an area blast
	/// </summary>
	public class CharacterMagrathAoe : CharacterAbility 
	{ 
		public float AbilityCastTime;

		/// <summary>
		/// Replaced in Initialization by the first StaminaWeaponDamageOnTouch found in the
		/// children.
		/// </summary>
		public StaminaWeaponDamageOnTouch damageArea;

		public int DamageCaused;
		/// <summary>
		/// DelayedBlast waits a fixed 1.5 seconds and does not read this value.
		/// </summary>
		public float BlastDelay = 1.5f;

		public GameObject EffectWindup;
		public GameObject EffectBlast;


		/// <summary>
		/// On Start(), we initialize our various components
		/// </summary>
		protected override void Initialization()
		{
			base.Initialization();
			// The character must have a StaminaWeaponDamageOnTouch in its children, or the next
			// line fails.
			damageArea = GetComponentInChildren<StaminaWeaponDamageOnTouch>();
            damageArea.DamageCaused = DamageCaused;
			damageArea.gameObject.SetActive(false);
		}

        public override void ProcessAbility()
        {
            base.ProcessAbility();

			// The boss only jiggles while the blast area is active.
			if (damageArea.gameObject.activeSelf)
			{
				Jiggle();
			}
        }


		public virtual void Aoe()
        {
			if (!AbilityPermitted 
				|| !IsOurStateOkay() 
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			// The blast uses Ability5, which is not in the guard list, so another ability can
			// start during a blast.
			_movement.ChangeState(CharacterStates.MovementStates.Ability5);

            PlayAbilityStartSfx();
            Instantiate(EffectWindup,transform);
		}

		public void ApplyAoe()
		{
			// Started by name so AoeInterrupt can stop it with StopCoroutine by the same name.
			StartCoroutine("DelayedBlast");
		}

		IEnumerator DelayedBlast()
		{
			PlayAbilityUsedSfx();
            if(EffectBlast != null){
                Instantiate(EffectBlast,this.transform);
            }
			damageArea.gameObject.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			damageArea.gameObject.SetActive(false);
			EndAbility();
		}

		/// <summary>
		/// Cancels a pending blast, shuts off the area, and ends the ability in a single call.
		/// </summary>
		public void AoeInterrupt()
		{
			StopCoroutine("DelayedBlast");
			damageArea.gameObject.SetActive(false);
			EndAbility();
		}

		public override void EndAbility()
        {
			base.EndAbility();
            // Every way the ability can end goes through here, so the AI cooldown is always reset
            // to 1.
            GetComponent<AIShootOnSightExtended>()._attackCooldownLeft = 1;
        }
		


		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Aoe", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Aoe", (_movement.CurrentState == CharacterStates.MovementStates.Ability5), _character._animatorParameters);
		}
	}
}
