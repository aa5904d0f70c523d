using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to strike with lightning in an area
	/// </summary>
	public class CharacterLightningStrike : CharacterAbility 
	{
		/// <summary>
		/// Copied onto the strike area's damage component during initialization, so changes after
		/// that do not apply.
		/// </summary>
		public int Damage = 50;
		public float AbilityCastTime;

		public List<GameObject> Effects;

		public List<GameObject> EffectsOnEnemy;


		/// <summary>
		/// The strike collider is kept off between strikes and only turned on by ApplyStrike.
		/// </summary>
		[Header("Effect Area")]

		/// the collider used for the effect area
		public Collider2D StrikeArea;
		/// if this is set to true, the whole object will be disabled instead of just the collider
		public bool DisableWholeObject = false;


		public override string HelpBoxText() { return "BOSS ABILITY - Lightning Strike for Silana"; }
        

		protected override void Initialization()
		{
			base.Initialization();
			// The damage value has to be set before the area is switched off, because
			// initialization only reaches it through StrikeArea.
			InitializeDamageArea ();
			DisableDamageArea ();
		}

		/// <summary>
		/// Initializes the damage area.
		/// </summary>
		protected virtual void InitializeDamageArea()
		{
			// StrikeArea must carry a StaminaWeaponDamageOnTouch component.
			StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
			StrikeArea.isTrigger = true;
		}

        public override void ProcessAbility()
        {
            base.ProcessAbility();

            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability1)
            {
                Jiggle();
            }
			// Keeps the strike area from still dealing damage after the boss dies mid-strike.
			if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
			{
				DisableDamageArea();
			}
        }

        /// <summary>
        /// Enters Ability1. Damage is dealt through ApplyStrike and stopped through EndStrike,
        /// which are presumably driven by animation events.
        /// </summary>
        public virtual void Strike()
		{
			if (!AbilityPermitted 
				|| !IsOurStateOkay() 
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);

			PlayAbilityStartSfx();
		}

		/// <summary>
		/// Uses the main camera, which must have a CameraShake component.
		/// </summary>
		public void CameraShake()
		{
			Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.2f);
		}

		public void ApplyStrike()
		{
			PlayAbilityUsedSfx();
			EnableDamageArea();
			SetParticleEffects();
		}

		/// <summary>
		/// Ends the ability and turns the strike area off together, so damage cannot outlive the
		/// state.
		/// </summary>
		public void EndStrike()
		{
			EndAbility();
			DisableDamageArea();
		}

		protected virtual void EnableDamageArea()
		{
			// if the value is true, we just enable the whole object
			if (DisableWholeObject) StrikeArea.gameObject.SetActive(true);
			// otherwise we just enable the collider
			else StrikeArea.enabled = true;
		}

		/// <summary>
		/// Disables the damage area.
		/// </summary>
		protected virtual void DisableDamageArea() 
		{
	        // if the value is true, we just disable the whole object
	        if (DisableWholeObject) StrikeArea.gameObject.SetActive(false);
	        // otherwise we just disable the collider
	        else StrikeArea.enabled = false;
		}


		/// <summary>
		/// Each effect is parented to the owning Character and then moved 3 units in the facing
		/// direction; for example, facing left shifts it by -3 on x.
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects != null)
				{
					foreach (GameObject Effect in Effects)
						{
							GameObject EffectInstance;
							EffectInstance = Instantiate(Effect);	
							EffectInstance.transform.SetParent(this.gameObject.GetComponentInParent<Character>().gameObject.transform, false);
							int direction=1;

							if(!this.gameObject.GetComponentInParent<Character>().IsFacingRight)
							{
							   direction=-1;
							} 
							
							// Changes world position after parenting, so the offset stays relative
							// to where the effect was spawned.
							EffectInstance.transform.position=(EffectInstance.transform.position)+(new Vector3(3*direction,0,0));
						}
				}
		}


		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("LightningStrike", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "LightningStrike", (_movement.CurrentState == CharacterStates.MovementStates.Ability1), _character._animatorParameters);
		}
	}
}
