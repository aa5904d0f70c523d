/*
 * Drives a spinning dash for a boss. Whirl enters the Ability4 state and marks a windup.
 * ApplyWhirl or GoSpin then gives an AIWalkExtended a walk command of DashDistance and turns on
 * the damage area. Each frame, ProcessAbility ends the ability once that command finishes, or at
 * once if the character dies or is hit. Ending restores the spin object's facing, hides the damage
 * area and clears the walk command. The windup flag keeps the ability alive between entering
 * Ability4 and the walk command being issued.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that dashes the character forward while spinning,
	/// with an area that damages on touch.
	/// </summary>
	public class CharacterWhirlwindSpin : CharacterAbility 
	{
		public int Damage = 50;
		public float DashBoost = 6f;
		public float DashDistance = 10f;
		public float AbilityCastTime;
		public List<GameObject> Effects;

		public GameObject AreaDamage;
		public ItemSpinIndividual Spin;

		private AIWalkExtended _walk;
		private bool lastDashRight = false;
		private bool windup = false;

		protected override void Initialization() 
		{
			base.Initialization();
			_walk = GetComponent<AIWalkExtended>();
			Spin.enabled = false;
			// Copies Damage into the touch-damage component once here, so later changes to Damage
			// do not reach it.
			AreaDamage.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
		}
		public override void ProcessAbility()
		{
			base.ProcessAbility();
			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4 || _character.MovementState.CurrentState == CharacterStates.MovementStates.Hit)
			{
				Jiggle();
				// The windup flag stops this from ending the ability before ApplyWhirl has issued
				// the walk command.
				if ((!_walk.HasWalkCommand && !windup) 
					|| _character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead 
					|| _character.MovementState.CurrentState == CharacterStates.MovementStates.Hit)
				{
					Spin.enabled = false;
					_walk.HasWalkCommand = false;
					// Resets the spin object's Y angle to 90 when facing right or to -90 when
					// facing left.
					Spin.transform.eulerAngles = new Vector3(0,90 * (_character.IsFacingRight ? 1 : -1) , 0);
					AreaDamage.SetActive(false);
					EndAbility();
				}
			}
			else
			{
				// Outside the dash and hit states, any pending walk command is dropped.
				_walk.HasWalkCommand = false;
			}

		}
		/// <summary>
		/// Called at input time, checks for conditions and inits the cast sequence
		/// </summary>
		public virtual void Whirl()
		{
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			PlayAbilityStartSfx();
			windup = true;
		}

		public void ApplyWhirl()
		{
			PlayAbilityUsedSfx();
			_walk.WalkCommandDistance = DashDistance;
			_walk.HasWalkCommand = true;
			_walk.WalkCommandStartingX = transform.position.x;
			_walk.WalkCommandBoost = DashBoost;
			if (AreaDamage != null)
			{AreaDamage.SetActive(true);}
			SetParticleEffects();
			windup = false;
		}

		public void GoSpin()
		{
			ApplyWhirl();
			// Unlike a bare ApplyWhirl call, this also turns the spin object on, and it stays on
			// until ProcessAbility ends the ability.
			Spin.enabled = true;
		}

		/// <summary>
		/// Spawns the particle effects
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects == null) { return; }
			foreach(GameObject effect in Effects)
			{
				GameObject spawnedEffect = Instantiate(effect);
				spawnedEffect.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
				int direction = 1;
				if (!GetComponentInParent<Character>().IsFacingRight)
				{
					direction = -1;
				}
				// Shifts each effect 3 units along x toward the facing side, for example -3 when
				// facing left.
				spawnedEffect.transform.position += new Vector3(3 * direction, 0f, 0f);
			}
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("DashWindup", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Whirl", AnimatorControllerParameterType.Bool);
		}
		/// <summary>
		/// At the end of every cycle, we send our whirl status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Whirl", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);
		}
	}
}
