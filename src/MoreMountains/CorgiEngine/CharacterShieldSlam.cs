using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Shield slam on the Ability3 button, usable only with a sword-type weapon. Conviction is
	/// spent on the press, but the cooldown, damage area and effects start only when
	/// ShieldSlamApplyEffect is called, and nothing in this class calls it.
	/// </summary>
	[AddComponentMenu("Corgi Engine/Character/Abilities/CharacterShieldSlam")]
	public class CharacterShieldSlam : CharacterAbility
	{
		public float StunDuration = 3.0f;

		public int Damage = 50;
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

		public Vector2 AreaOffset = new Vector2(1f, 0f);

		/// the duration this ability can remain active
		public float ActiveDuration = 1f;
		
		/// <summary>
		/// Displays help text in the inspector.
		/// </summary>	

		public override string HelpBoxText()
		{
			return "CONVICTION ABILITY - Shield Slam (For Sword weapon)";
		}
		
		protected override void Initialization()
		{
			base.Initialization();
			// The area is built once and left disabled, so the trigger can only hit while the
			// effect window is open.
			CreateDamageArea();
			DisableDamageArea();
		}

		/// <summary>
		/// Creates a zone in which the attack will hit
		/// </summary>
		protected virtual void CreateDamageArea()
		{
			GameObject areaGameObject = new GameObject();
			areaGameObject.name = this.name + "ShieldSlamDamageArea";
			areaGameObject.transform.position = this.transform.position;
			areaGameObject.transform.rotation = this.transform.rotation;
			areaGameObject.transform.SetParent(this.transform);

			BoxCollider2D collider = areaGameObject.AddComponent<BoxCollider2D>();
			// The offset is in the character's local space. Because the area is parented to the
			// character, it follows and rotates with it.
			collider.offset = AreaOffset;
			collider.size = AreaSize;
			_damageArea = collider;
			_damageArea.isTrigger = true;

			ImpactStun stun = areaGameObject.AddComponent<ImpactStun>();
			// The duration is copied when the area is created, so changing StunDuration afterwards
			// does not affect the existing area.
			stun.StunDuration = StunDuration;
			stun.ChanceToProc = 100;
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			// This catches every way of leaving Ability3, such as being hit. The area is switched
			// off on the next ability frame instead of staying live.
			if (_damageArea.isActiveAndEnabled && _movement.CurrentState != CharacterStates.MovementStates.Ability3)
			{
				DisableDamageArea();
			}
			// vibrate while the ability runs
			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability3)
			{
				Jiggle();
			}
		}

		/// <summary>
		/// Every frame, we check the input and start the ability if needed
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{
				ShieldSlam();
			}
			// The cooldown only counts down while input is processed. It may dip slightly below
			// zero, which the > 0 checks treat as ready.
			if(CooldownLeft > 0)
			{
				CooldownLeft -= Time.deltaTime;
			}
		}
		
		/// <summary>
		/// Attack
		/// </summary>
		protected virtual void ShieldSlam()
		{
			// Index 2 of the global unlock list gates this ability.
			if(GlobalLevelList.Instance.AbilityUnlocked[2] == false)
			{
				return;
			}
			// if the ability is not permitted
			if ((!AbilityPermitted)
			    || (!IsOurStateOkay()) // or if our character's state (running, falling etc) doesn't allow for the ability to start
			    || (_movement.CurrentState== CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState ==CharacterStates.MovementStates.Ability2)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
			    || (_chsw.CurrentWeapon.StaminaWeaponType != WeaponTypes.Sword)
			    || !_chsw.CheckConviction(ConvictionCost)
			    || CooldownLeft > 0)
			{
				return;
			}
			// Conviction is checked in the guard above before it is spent, so a refused press
			// costs nothing.
			_chsw.SpendConviction (ConvictionCost);
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
		}

		/// <summary>
		/// Applies the ability's effect
		/// </summary>
		public void ShieldSlamApplyEffect()
		{
			// The cooldown starts when the effect lands, not when the button is pressed, so the
			// wind-up time is not counted against it.
			CooldownLeft = AbilityCooldown;
			PlayAbilityStartSfx();
			EnableDamageArea();
			SetParticleEffects();
			// we trigger the animation
			UpdateAnimator();
		}
		
		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndShieldSlam();
		}
		
		/// <summary>
		/// Ends the ability and disables the damage area
		/// </summary>
		protected virtual void EndShieldSlam()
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

					// This mirrors the horizontal offset when facing left. For example, AreaOffset
					// (1, 0) facing left adds (-1, -1, 0) to the effect's position.
					var direction = 1;
					if(!GetComponentInParent<Character>().IsFacingRight)
					{
						direction = -1;
					}
					instance.transform.position +=  new Vector3(AreaOffset.x * direction, AreaOffset.y - 1, 0);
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
			// Contacts are ignored while the area is disabled, so only entries during the effect
			// window count.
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
				// Only objects with a CharacterConvictionAbilityTarget take the hit. Damage is
				// passed unscaled.
				_colliderTarget.ProcessConvictionAbility(AbilityType.ShieldSlam, Damage, EffectsOnEnemy, _chsw.gameObject);
			}
			else
			{
				//no damage applied
			}
		}
		#region Animation
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter("ShieldSlam", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability cycle, we send our ability status to the character's animator
		/// </summary>
		public override void UpdateAnimator()
		{
			// The flag needs both the Ability3 state and a sword, so switching weapon mid-slam
			// clears it.
			MMAnimator.UpdateAnimatorBool(_animator, "ShieldSlam",(_movement.CurrentState == CharacterStates.MovementStates.Ability3) && (_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Sword), _character._animatorParameters);
		}
		#endregion
	}
}
