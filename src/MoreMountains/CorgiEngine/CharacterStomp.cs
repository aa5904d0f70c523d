/*
 * Drives a windup-then-slam attack on the Ability3 state, started by the Ability3 button or by
 * calling Stomp. Stomp sets windup, and StompWindup spawns effects. FinishWindup waits
 * WindupPauseTime before swapping windup for smash. StompApplyEffect enables the strike collider;
 * 0.2 s later EndStomp spawns effects again, ends the ability and disables the collider. The
 * windup and smash flags drive the StompWindup and StompSmash animator bools, each only while in
 * Ability3.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	public class CharacterStomp : CharacterAbility
	{
		public CircleCollider2D StrikeArea;
		public float AbilityCastTime;
		public int Damage;
		public List<GameObject> Effects;
		public bool smash;
		public bool windup;
		public float WindupPauseTime = 0.5f;


		protected override void Initialization()
		{
			base.Initialization();
			InitializeDamageArea();
			// The area is configured first and then disabled, so the collider deals damage only
			// between StompApplyEffect and EndStomp.
			DisableDamageArea();
		}
		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// Jiggles every cycle, whatever the movement state.
			Jiggle();
        }
		/// <summary>
		/// Sets the damage of the strike area and makes it a trigger.
		/// </summary>
		protected virtual void InitializeDamageArea()
		{
			// Requires a StaminaWeaponDamageOnTouch on the strike area. Damage is set only here at
			// initialization, so later changes to Damage are not applied.
			StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
			StrikeArea.isTrigger = true;
		}

		protected override void HandleInput()
		{
			if (_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{ Stomp(); }
		}

		////////BOSS BITS//////////
		public virtual void Stomp()
		{
			if ( (!AbilityPermitted)
					|| (!IsOurStateOkay())
					|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
							|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			
			PlayAbilityStartSfx();
			windup = true;
		}
		public void StompWindup()
        {
			smash = false;
			PlayAbilityStartSfx();
			SetParticleEffects();
		}
		public void StompApplyEffect()
        {
			// Clearing smash turns the StompSmash bool off as the hit lands.
			smash = false;
			PlayAbilityUsedSfx();
			EnableDamageArea();
			StartCoroutine(AbilityCasting());
		}
		public void FinishWindup()
        {
			StartCoroutine(StompPause());
        }
		private IEnumerator StompPause()
        {
			// With the default 0.5 s, windup stays true for half a second after FinishWindup, then
			// smash takes over.
			yield return new WaitForSeconds(WindupPauseTime);
			windup = false;
			smash = true;
		}

		private IEnumerator AbilityCasting()
		{
			// The strike area stays enabled for these 0.2 s before EndStomp disables it.
			yield return new WaitForSeconds(0.2f);
			EndStomp();
		}

		/// <summary>
		/// Enables the damage area.
		/// </summary>
		protected virtual void EnableDamageArea()
		{
			StrikeArea.enabled = true;
		}

		/// <summary>
		/// Disables the damage area.
		/// </summary>
		protected virtual void DisableDamageArea()
		{
			StrikeArea.enabled = false;
		}

		public virtual void EndStomp()
        {
			SetParticleEffects();
			base.EndAbility();
			smash = false;
			DisableDamageArea();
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
					if(!this.GetComponentInParent<Character>().IsFacingRight)
                    {
						right = -1;
                    }
					// The offset is one unit toward the facing side and one unit down. Facing
					// left, it adds (-1, -1, 0) to the position set by parenting.
					particle.transform.position += new Vector3(right, -1f, 0);
				}
			}
		}




        ////////ANIM/////////
        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("StompWindup", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("StompSmash", AnimatorControllerParameterType.Bool);
        }

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "StompWindup", _movement.CurrentState == CharacterStates.MovementStates.Ability3 && windup, _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "StompSmash", _movement.CurrentState == CharacterStates.MovementStates.Ability3 && smash, _character._animatorParameters);

		}






	}
}
