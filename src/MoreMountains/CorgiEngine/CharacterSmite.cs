using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Smite on the Ability5 button. It follows the same spend-then-effect flow, but each hit lands
	/// after a delay and its damage grows with the abilities skill.
	/// </summary>
	public class CharacterSmite : CharacterAbility
	{
		public float Damage = 50;
		public float ConvictionCost;
		public float AbilityCastTime;
		public float AbilityCooldown;
		public float CooldownLeft;
		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		/// the layer(s) that you want to hurt. If you change this, make sure your projectiles are on their own layer, dedicated to detecting damage. 
		/// Only target enemies and corresponding layers
		public LayerMask TargetLayerMask;

		protected Collider2D _damageArea;

		[Header("Timing")]
		/// the initial delay to apply before damage is evaluated
		public float InitialDelay;
		
		[Header("Effect Area")]
		/// a size for the damage area
		public Vector2 AreaSize = new Vector2(1f, 1f);

		public Vector2 AreaOffset = new Vector2 (1f, 0f);

		/// the duration this ability can remain active
		public float ActiveDuration = 1f;
		
		/// <summary>
		/// Displays help text in the inspector.
		/// </summary>	

		public override string HelpBoxText()
		{
			return "CONVICTION ABILITY - Smite (For Hammer weapon)";
		}
		
		protected override void Initialization()
		{
			base.Initialization();
			CreateDamageArea();
			DisableDamageArea();
		}

		/// <summary>
		/// Creates a zone in which the attack will hit
		/// </summary>
		protected virtual void CreateDamageArea()
		{
			GameObject areaGameObject = new GameObject();
			areaGameObject.name = this.name + "SmiteDamageArea";
			areaGameObject.transform.position = this.transform.position;
			areaGameObject.transform.rotation = this.transform.rotation;
			areaGameObject.transform.SetParent(this.transform);

			BoxCollider2D collider = areaGameObject.AddComponent<BoxCollider2D>();
			collider.offset = AreaOffset;
			collider.size = AreaSize;
			_damageArea = collider;
			_damageArea.isTrigger = true;
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// This catches any exit from Ability5 and switches the damage area off on the next
			// ability frame.
			if (_damageArea.isActiveAndEnabled && _movement.CurrentState != CharacterStates.MovementStates.Ability5)
			{
				DisableDamageArea();
			}
			// vibrate while the ability runs
			if (_movement.CurrentState == CharacterStates.MovementStates.Ability5)
			{
				Jiggle();
			}
		}

		/// <summary>
		/// Every frame, we check the input and start the ability if needed
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.Ability5Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{
				Smite();
			}
			if(CooldownLeft > 0)
			{
				CooldownLeft -= Time.deltaTime;
			}
		}
		
		/// <summary>
		/// Attack
		/// </summary>
		protected virtual void Smite()
		{
			// Index 3 of the global unlock list gates this ability.
			if(GlobalLevelList.Instance.AbilityUnlocked[3] == false)
			{
				return;
			}
			// if the ability is not permitted
			if ((!AbilityPermitted)
				|| (!IsOurStateOkay()) // or if our character's state (running, falling etc) doesn't allow for the ability to start
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability5)
				|| !_chsw.CheckConviction(ConvictionCost)
				|| CooldownLeft > 0)
			{
				return;
			}
			// Conviction is checked in the guard above before it is spent, so a refused press
			// costs nothing.
			_chsw.SpendConviction (ConvictionCost);
			_movement.ChangeState(CharacterStates.MovementStates.Ability5);
		}
		/// <summary>
		/// Applies the ability's effect
		/// </summary>
		public void SmiteApplyEffect()
		{
			// The cooldown starts when the effect lands, not on the button press.
			CooldownLeft = AbilityCooldown;
			PlayAbilityStartSfx();
			EnableDamageArea();
			// EndSmite runs AbilityCastTime seconds after the effect. It returns the character to
			// Idle and disables the area.
			StartCoroutine(AbilityCasting());
			SetParticleEffects();
			// we trigger the animation
			UpdateAnimator();
		}
		
		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndSmite();
		} 
		
		/// <summary>
		/// Ends the ability and disables the damage area
		/// </summary>
		protected virtual void EndSmite()
		{
			// At the end of the shot, we change our state back to Idle
			if (_movement.CurrentState != CharacterStates.MovementStates.Hit)
			{
				_movement.ChangeState(CharacterStates.MovementStates.Idle);
			}
			DisableDamageArea();
		}

		/// <summary>
		/// Enables the damage area
		/// </summary>
		protected virtual void EnableDamageArea()
		{
			_damageArea.enabled = true;
		}

		/// <summary>
		/// Disables the damage area
		/// </summary>
		protected virtual void DisableDamageArea()
		{
			_damageArea.enabled = false;
		}

		public virtual void SetParticleEffects()
		{
			if(Effects != null)
			{
				foreach(GameObject Effect in Effects)
				{
					var instance = Instantiate(Effect);
					instance.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

					var direction = 1;
					if(!GetComponentInParent<Character>().IsFacingRight)
					{
						direction = -1;
					}
					// Effects sit at half the area's horizontal offset, mirrored when facing left.
					// For example, AreaOffset (1, 0) facing right adds (0.5, -1, 0).
					instance.transform.position += new Vector3(AreaOffset.x /2 * direction, AreaOffset.y - 1, 0);
				}
			}
		}

		public virtual void OnTriggerStay2D(Collider2D collider)
		{
		}
		
		/// <summary>
		/// When the beam is on and collides with something, we affect it
		/// </summary>
		/// <param name="collider">Collider.</param>
		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			Colliding(collider);
		}
		
		/// <summary>
		/// Called when the trigger gets hit
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void Colliding(Collider2D collider)
		{
			if (!this.isActiveAndEnabled || !_damageArea.isActiveAndEnabled)
			{
				return;
			}
			// if what we're colliding with isn't part of the target layers, we do nothing and exit
			if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
			{
				return;
			}

			GameObject colliderGameObject = collider.gameObject;
			CharacterConvictionAbilityTarget _colliderTarget = colliderGameObject.GetComponentNoAlloc<CharacterConvictionAbilityTarget>();
			if (_colliderTarget != null)
			{
				// Each target entering the area gets its own delayed hit after half of
				// InitialDelay; InitialDelay 1 gives 0.5 s. The delayed hit does not recheck the
				// area, so it lands even if the area has closed meanwhile.
				StartCoroutine(DelayEffect(_colliderTarget, InitialDelay/2));

			}
			else
			{
				
				//no damage applied
			}
		}

		private IEnumerator DelayEffect(CharacterConvictionAbilityTarget _colliderTarget, float time)
		{
			yield return new WaitForSeconds(time);
			// These two calls run once per target hit, before the damage is processed.
			_chsw.NoConvictionForThisDamage ();
			_chsw.ResetComboPoints ();
			// Damage grows by 7% per point of the abilities skill. With Damage 50 and a skill of
			// 3, the hit is 50 * 1.21 = 60.5.
			_colliderTarget.ProcessConvictionAbility(AbilityType.Smite, Damage * (1 + 0.07f * GlobalLevelList.Instance.skills["abilities"]), EffectsOnEnemy, _chsw.gameObject);
		}

		#region Animation
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter("Smite", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability cycle, we send our ability status to the character's animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Smite",(_movement.CurrentState == CharacterStates.MovementStates.Ability5), _character._animatorParameters);
		}
		#endregion
	}
}
