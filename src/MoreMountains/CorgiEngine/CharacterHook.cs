using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component to a character and it'll be able to throw a hook.
	/// When the ability is triggered, the character switches to its hook state; the hook prefab is then spawned at the hook anchor, facing the character's direction.
	/// </summary>
	[AddComponentMenu("Corgi Engine/Character/Abilities/Character Hook")]
	public class CharacterHook : CharacterAbility 
	{
		/// <summary>
		/// The hook prefab must have a HookHotpoint somewhere in its children, since
		/// HookApplyEffect assigns that component's Owner.
		/// </summary>
		public GameObject HookPrefab;
		public float AbilityCastTime;
		public List<GameObject> Effects;
		
		/// <summary>
		/// Read by UpdateAnimator to drive HookRetract, and reset to false in EndHook.
		/// </summary>
		public bool hookedSomething = false;
		/// <summary>
		/// Only the anchor's localPosition is used, so it should be a direct child of this object
		/// for the offset to match the spawned hook.
		/// </summary>
		public GameObject HookAnchor;
		
		protected override void Initialization()
		{
			base.Initialization();
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
		}

		/// <summary>
		/// Called every frame, checks if the hook button is pressed
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{
				Hook();
			}
		}
		
		/// <summary>
		/// Called when Hook button is pressed, checks ability requirements then switches character state
		/// </summary>
		public virtual void Hook()
		{
			// if the ability is not permitted
			if ( (!AbilityPermitted) // if the ability is not permitted
			    || (!IsOurStateOkay())
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) 
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)) 
			{ 
				return; 
			}
			
			// Ability4 is what UpdateAnimator maps to the Hook bool, so the spawn has to come from
			// HookApplyEffect once the animation is running.
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
		}
		
		/// <summary>
		/// Spawns the hook at the hook anchor, facing the character's direction
		/// </summary>
		public void HookApplyEffect()
		{
			GameObject g = Instantiate(HookPrefab);
			// Passing false keeps the prefab's local values, so the hook then moves and flips with
			// the character.
			g.transform.SetParent (this.transform, false);
			g.transform.localPosition = HookAnchor.transform.localPosition;
			//so it fits the character's offset
			if (!_character.IsFacingRight)
			{
				// This mirrors the hook on X when facing left, so it points the way the character
				// faces.
				g.transform.localScale = new Vector3 (-1f, 1f, 1f);
			}
			g.GetComponentInChildren<HookHotpoint> ().Owner = this;
			
			// we play our sound
			PlayAbilityStartSfx();
			
			SetParticleEffects();
		}
		
		
		/// <summary>
		/// Waits for the specified cast time before resetting the ability
		/// </summary>
		IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			
			// AbilityCasting is only defined here and never started, so EndHook has to be reached
			// some other way.
			EndHook();
		}
		
		
		/// <summary>
		/// Resets the ability
		/// </summary>
		public virtual void EndHook()
		{
			base.EndAbility();
			
			hookedSomething = false;
		}

		public virtual void SetParticleEffects()
		{
			//we spawn the different particle effects to give a visual feedback of the hook getting used
			if (Effects != null)
			{
				foreach (GameObject e in Effects)
				{
					GameObject effect = Instantiate(e);
					effect.transform.SetParent(gameObject.GetComponentInParent<Character>().gameObject.transform, false);
					//we make it change sides depending on the direction of the player
					int side = 1;
					if (!gameObject.GetComponentInParent<Character>().IsFacingRight) { side = -1; }
					// For example, facing left moves the effect by (-1, -1, 0) in world units from
					// where SetParent put it.
					effect.transform.position = effect.transform.position + new Vector3(side, -1f, 0f);
				}
			}
		}
		
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Hook", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("HookRetract", AnimatorControllerParameterType.Bool);
		}
		
		/// <summary>
		/// At the beginning of each cycle, we send our Animator our Hook parameter (hooking or not)
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator,"Hook",(_movement.CurrentState == CharacterStates.MovementStates.Ability4),_character._animatorParameters);
			// HookRetract can only be true while Hook is also true.
			MMAnimator.UpdateAnimatorBool(_animator,"HookRetract",((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && hookedSomething),_character._animatorParameters);
		}
	}
}
