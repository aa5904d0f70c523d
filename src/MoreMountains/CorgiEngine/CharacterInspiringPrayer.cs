using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Character inspiring prayer.
	/// A generic BattleCleric script that unlocks a damage buff increase for 10 seconds.
	/// </summary>
	[AddComponentMenu("Corgi Engine/Character/Abilities/Character Inspiring Prayer")]
	public class CharacterInspiringPrayer : CharacterAbility 
	{
		public float ConvictionCost;
		public float DamageBuff = 1.5f; //how much the buff will effect damage by
		public float DamageBuffDuration = 10f; //how long damage buff lasts for in seconds
		public float AbilityCastTime;
		public float AbilityCooldown = 0f;
		public float CooldownLeft = 0f;

		public string BuffText = "+50% DMG";

		public List<GameObject> Effects;
		
		/// <summary>
		/// Add help text in inspector
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{ 
			return "CONVICTION ABILITY - Inspiring Prayer, generic Battle Cleric ability"; 
		}
		
		
		/// <summary>
		/// Called every frame, checks the ability button and counts down the cooldown
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.Ability1Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{
				InspiringPrayer();
			}
			if (CooldownLeft>0) {
				CooldownLeft -= Time.deltaTime;
			}
		}
		
		/// <summary>
		/// Called when the ability button is pressed, checks ability requirements then switches character state
		/// </summary>
		protected virtual void InspiringPrayer()
		{
			// Slot 0 of the unlock list gates this ability before any other check runs, so a
			// locked prayer never costs conviction.
			if (GlobalLevelList.Instance.AbilityUnlocked [0] == false) {
				return;
			}

			// if the ability is not permitted
			if ((!AbilityPermitted) // if the ability is not permitted
			    || (!IsOurStateOkay())
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) 
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
			    || !_chsw.CheckConviction (ConvictionCost)
				|| CooldownLeft > 0f
			) {
				return; 
			}

			// Conviction is spent when the state changes, not when ApplyInspiringPrayer runs, so
			// it is still gone if the animation ends without applying the buff.
			_chsw.SpendConviction (ConvictionCost);
			_movement.ChangeState (CharacterStates.MovementStates.Ability1);
		}

		public void ApplyInspiringPrayer() {
			// The cooldown starts when the effect is applied, not when the button is pressed.
			CooldownLeft = AbilityCooldown;
			// we play our sound
			PlayAbilityStartSfx ();
			SetParticleEffects ();
			// The text is built from the skills level, not from DamageBuff, so it can disagree
			// with the real multiplier. For example, abilities level 2 shows "+60% DMG" whatever
			// DamageBuff holds.
			GUIManager.Instance.FloatingText ("+" + (50 + 5 * GlobalLevelList.Instance.skills["abilities"]) + "% DMG", _character.transform, Color.clear);
			// The coroutine runs on this component, so it stops early if this object is disabled
			// before DamageBuffDuration ends.
			StartCoroutine(_chsw.BuffWeaponDamage(DamageBuff, DamageBuffDuration));
		}
		
		
		/// <summary>
		/// Switches the character back to idle once the ability is done
		/// </summary>
		public void EndInspiringPrayer()
		{
			_movement.ChangeState (CharacterStates.MovementStates.Idle);
		}

		
		public virtual void SetParticleEffects()
		{
			//we spawn the different particle effects to give a visual feedback of the prayer getting used
			if (Effects != null)
			{
				foreach (GameObject e in Effects)
				{
					GameObject effect = Instantiate(e);
					effect.transform.SetParent(gameObject.GetComponentInParent<Character>().gameObject.transform, false);
					//we make it change sides depending on the direction of the player
					int side = 1;
					if (!gameObject.GetComponentInParent<Character>().IsFacingRight) { side = -1; }
					// Prayer effects are placed one unit up, where the hook's are placed one unit
					// down, and both are moved one unit toward the facing side.
					effect.transform.position = effect.transform.position + new Vector3(side, 1f, 0f);
				}
			}
		}
		
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("InspiringPrayer", AnimatorControllerParameterType.Bool);
		}
		
		/// <summary>
		/// Updates the animator on each cycle with the ability's state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "InspiringPrayer",(_movement.CurrentState == CharacterStates.MovementStates.Ability1),_character._animatorParameters);
		}
	}
}
