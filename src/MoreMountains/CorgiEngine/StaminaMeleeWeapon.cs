using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MoreMountains.Tools;
using RandomProperties;
using MoreMountains.CorgiEngine;

namespace MoreMountains.CorgiEngine
{
	[AddComponentMenu("Corgi Engine/Weapons/Melee Weapon")]
	public class StaminaMeleeWeapon : StaminaWeapon 
	{
		public enum MeleeDamageAreaShapes { Rectangle, Circle }

		[Header("Damage Area")]
		public MeleeDamageAreaShapes DamageAreaShape;
		public Vector2 AreaSize = new Vector2 (1f,1f);
		public Vector2 AreaOffset = new Vector2(1f,0f);
		[Header("Timing")]
		public float ActiveDuration = 0.1f;
		[Header("Damage Caused")]
		public LayerMask TargetLayerMask;
		public int DamageCaused = 10;
		public StaminaWeaponDamageOnTouch.KnockbackStyles Knockback;
		public Vector2 KnockbackForce = new Vector2(10f, 2f);
		public Vector2 SecondaryKnockbackForce = new Vector2(10f,2f);
		public float InvincibilityDuration = 0.5f;
		protected Collider2D _damageArea;
		protected bool _attackInProgress;
		private StaminaWeaponDamageOnTouch damageOnTouch;
		private bool _canTriggerEffects = false;
		private bool signalledFinish;

		public override void Initialize()
		{
			base.Initialize();
			// The hitbox is built once here and starts disabled. It deals damage only while Strike
			// or EventCorrelatedWeaponAttack holds it enabled.
			CreateDamageArea();
			DisableDamageArea ();
		}

		protected virtual void CreateDamageArea ()
		{
			GameObject area = new GameObject ();
			area.name = this.name + "DamageArea";
			area.transform.position = transform.position;
			area.transform.rotation = transform.rotation;
			area.transform.SetParent (this.transform);


			// The shape is read only at creation, so changing DamageAreaShape after Initialize
			// does not rebuild the collider.
			if (DamageAreaShape == MeleeDamageAreaShapes.Rectangle) {
				BoxCollider2D collider = area.AddComponent<BoxCollider2D> ();
				collider.offset = AreaOffset;
				collider.size = AreaSize;
				_damageArea = collider;
			}
			if (DamageAreaShape == MeleeDamageAreaShapes.Circle) 
			{
				CircleCollider2D collider = area.AddComponent<CircleCollider2D> ();
				// The circle moves its own object to the rotated offset, while the box stays at
				// the weapon and uses collider.offset. Radius is half of AreaSize.x and AreaSize.y
				// is ignored, so (1,1) gives a radius of 0.5.
				collider.transform.position = transform.position + transform.rotation * AreaOffset;
				collider.radius = AreaSize.x / 2;
				_damageArea = collider;
			}	

			_damageArea.isTrigger = true;
			damageOnTouch = area.AddComponent<StaminaWeaponDamageOnTouch> ();
			damageOnTouch.TargetLayerMask = this.TargetLayerMask;
			damageOnTouch.DamageCausedKnockbackType = this.Knockback;
			damageOnTouch.DamageCausedKnockbackForce = this.KnockbackForce;
			damageOnTouch.InvincibilityDuration = this.InvincibilityDuration;
			damageOnTouch.SourceMeleeWeapon = this;
			damageOnTouch.effectArea = AreaOffset;
			// Stores DamageCaused as the base that RestoreDamageBeforeCombos returns to before
			// every strike.
			damageOnTouch.SetInitialDamage (DamageCaused);
		}

		protected override void WeaponUse ()
		{
			// Cleared at each use so a finish signalled during the previous attack does not
			// swallow this attack's animation event.
			signalledFinish = false;
			base.WeaponUse ();
		}
			
		/// <summary>
		/// Enables the hitbox after a certain time has passed
		/// </summary>
		/// <returns>The strike.</returns>
		/// <param name="delay">Delay.</param>
		public IEnumerator Strike (float delay)
		{
			yield return new WaitForSeconds (delay);
			EnableDamageArea ();
			yield return new WaitForSeconds (ActiveDuration);
			DisableDamageArea ();
		}

		/// <summary>
		/// Enables the associated hitbox
		/// sets flag so char can move again when first combo is finished
		/// if anim event of next combo is triggered before delay is finished -> no flag sent
		/// </summary>
		public void EventCorrelatedWeaponAttack() {
			// DisableWeapon sets this flag. The next event is consumed without striking and the
			// flag resets, so only one event is skipped.
			if(signalledFinish)
			{
				signalledFinish = false;
				return;
			}
			_attackInProgress = true;
			// Damage is rebuilt from the base on every strike, so armour, skill and combo bonuses
			// never compound across hits.
			damageOnTouch.RestoreDamageBeforeCombos ();
			if (Owner != null)
			if (Owner.CharacterType == Character.CharacterTypes.Player) {
				// (base + bestArmor*5 + 3*redBoosts) * (1 + 0.05*maceSkill), truncated. With base
				// 10, armor 2, 1 red boost and skill 4 this is (10+10+3)*1.2 = 27.6, which becomes
				// 27.
				if(StaminaWeaponType == WeaponTypes.Mace)
					damageOnTouch.DamageCaused = (int)((damageOnTouch.DamageCaused + LostKnightInventory.Instance.GetBestArmor()*5+3*GlobalLevelList.Instance.Boosts[SigilType.Red])*(1f+0.05f*GlobalLevelList.Instance.skills["mace"]));
				// With base 20 and hammer skill 3 this is 20*1.3 = 26.
				if(StaminaWeaponType == WeaponTypes.Hammer)
					damageOnTouch.DamageCaused = (int)(damageOnTouch.DamageCaused * (1f+0.1f*GlobalLevelList.Instance.skills["hammer"]));
			}
			// Flat bonuses are added after the multipliers and only to positive damage, so a
			// zero-damage weapon stays harmless. ComboPoints other than 1 or 2 adds nothing, and
			// the secondary bonus stacks with either combo bonus.
			if (ComboPoints == 1 && damageOnTouch.DamageCaused > 0) {
				damageOnTouch.DamageCaused += DmgModifierCombo1;
			}
			if (ComboPoints == 2 && damageOnTouch.DamageCaused > 0) {
				damageOnTouch.DamageCaused += DmgModifierCombo2;
			}
			if (SecondaryAttack && damageOnTouch.DamageCaused > 0) {
				damageOnTouch.DamageCaused += DmgModifierSecondary;
			}
			EnableDamageArea ();
			// The area, and the in-progress flag, stay on for ActiveDuration after this call returns.
			StartCoroutine (DisableDamageAreaIn (ActiveDuration));
		}
		private IEnumerator DisableDamageAreaIn(float duration) 
		{
			yield return new WaitForSeconds (duration);
			DisableDamageArea ();
			_attackInProgress = false;
		}
		/// <summary>
		/// Returns true if the weapon is in use
		/// </summary>
		/// <returns><c>true</c>, if an attack is in progress, <c>false</c> otherwise.</returns>
		public bool IsAttackInProgress()
		{
			return _attackInProgress;
		}

		/// <summary>
		/// Enables the weapon hitbox.
		/// </summary>
		protected virtual void EnableDamageArea()
		{
			_damageArea.enabled=true;
			// Effects can fire once per enabling, because SetParticleEffects clears this flag and
			// disabling the area leaves it untouched.
			_canTriggerEffects = true;
		}

		/// <summary>
		/// Disables the weapon hitbox.
		/// </summary>
		protected virtual void DisableDamageArea()
		{
			_damageArea.enabled=false;
		}

		/// <summary>
		/// Instantiates the assigned particle effect.
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (EffectsOnYourWeapon != null && _canTriggerEffects) {
				_canTriggerEffects = false;
				foreach (GameObject g in EffectsOnYourWeapon) {
					GameObject newEffectOnYourWeapon;
					newEffectOnYourWeapon = Instantiate (g);
					newEffectOnYourWeapon.transform.SetParent (GetComponentInParent<Character> ().gameObject.transform, false);
					int m = 1;
					if (GetComponentInParent<Character> ().IsFacingRight == false) {
						m = -1;
					}
					// The effect is shifted by AreaOffset, with x mirrored when facing left and y
					// lowered by 1. An offset of (1,0) while facing left adds (-1,-1,0).
					newEffectOnYourWeapon.transform.position += new Vector3 (AreaOffset.x * m, AreaOffset.y - 1, 0);
				}
			}
		}

		/// <summary>
		/// Instantiates the assigned effects.
		/// </summary>
		/// <param name="enemy">Enemy.</param>
		public virtual void SetParticleEffectsOnYourEnemy(GameObject enemy)
		{
			if(enemy == null)
			{
				Debug.Log("enemy is null for setparticleeffectsonyourenemy");
				return;
			}
			if (EffectsOnEnemy != null) {
				foreach (GameObject g in EffectsOnEnemy) {
					// Empty slots are skipped so the remaining effects still spawn.
					if (g == null)
						continue;
					GameObject newEffectOnEnemy;
					newEffectOnEnemy = Instantiate (g);
					newEffectOnEnemy.transform.SetParent (enemy.transform, false);
				}
			}
				
		}

		/// <summary>
		/// Disables the weapon hitbox and signals that the attack has finished.
		/// </summary>
		public void DisableWeapon() 
		{
			// Set before disabling so the next animation event is ignored.
			signalledFinish = true;
			DisableDamageArea();
		}
			
		
		/// <summary>
		/// On draw gizmos, if the melee weapon has no damage area, we draw it in white.
		/// </summary>
		protected virtual void OnDrawGizmosSelected()
		{
			// The outline is drawn only until Initialize has created the area, for example in the
			// editor.
			if (_damageArea!=null)
				{
					return;
				}

			Gizmos.color = Color.white;

			if (DamageAreaShape == MeleeDamageAreaShapes.Circle) 
			{
				Gizmos.DrawWireSphere (transform.position + transform.rotation * AreaOffset, AreaSize.x / 2);
			}

			if (DamageAreaShape == MeleeDamageAreaShapes.Rectangle) 
			{
				MMDebug.DrawGizmoRectangle (transform.position + transform.rotation * AreaOffset, AreaSize, Color.white);
			}
		}
		/// <summary>
		/// Flips the collider, instead of Sprite.
		/// </summary>
		public override void FlipWeapon()
		{
			base.FlipWeapon ();
			// Negating the local x scale mirrors the area across its own origin. A second flip
			// restores it.
			_damageArea.transform.localScale = new Vector3 (-1f * _damageArea.transform.localScale.x, _damageArea.transform.localScale.y, _damageArea.transform.localScale.z);
		}
	}
}
