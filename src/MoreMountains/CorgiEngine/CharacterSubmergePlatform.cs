using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that sinks one randomly chosen platform; entry, apply and end steps are driven
	/// from outside (animation events or AI), not from input.
	/// </summary>
	public class CharacterSubmergePlatform : CharacterAbility
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public List<MovingPlatform> Platforms;

		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Lightning Strike for Silana";
		}

		// ownership and activation:
		public override void ProcessAbility()
		{
			base.ProcessAbility();
			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability1)
			{
			}
		}

		
		/// <summary>
		/// Only starts from a state other than Ability1 to Ability3, and sets Ability4, which
		/// drives the "Submerge" animator bool.
		/// </summary>
		public virtual void Submerge()
		{
			// if the ability is not permitted
			if (!AbilityPermitted
				// or if we're not in our normal stance
				|| !IsOurStateOkay()
				// or if we're in ability1 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				// or if we're in ability2 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				// or if we're in ability3 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
				// we do nothing and exit
				)
			{
				return;
			}
			// else we set our movement state to ability4
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void ApplySubmerge()
		{
			PlayAbilityUsedSfx();
			// The int overload of Random.Range excludes the upper bound, so this picks an index
			// from 0 to Count-1; an empty Platforms list throws here.
			int randPlatform = UnityEngine.Random.Range(0, Platforms.Count);
			// Clearing ActivatedByLever before ResetOneCycle lets the platform run its cycle
			// without a lever.
			Platforms[randPlatform].ActivatedByLever = false;
			Platforms[randPlatform].ResetOneCycle();

			// Requires a CameraShake on the main camera, otherwise this line throws.
			UnityEngine.Camera.main.GetComponent<CameraShake>().Shake(0.3f, 0.5f);
		}

		public void EndSubmerge()
		{
			EndAbility();
		}
		

		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject g in Effects)
				{
					GameObject Instantiated = Instantiate(g);
					Instantiated.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

					int direction = 1;
					if (!GetComponentInParent<Character>().IsFacingRight)
						direction = -1;

					// Shifts each effect 3 units ahead of the boss: +3 when facing right, -3 when
					// facing left.
					Instantiated.transform.position += new Vector3((3 * direction), 0, 0);
				}
			}
		}

		/// <summary>
		/// Initializes the animator parameters.
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Submerge", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Submerge", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);
		}
	}
}
