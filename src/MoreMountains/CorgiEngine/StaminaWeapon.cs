using UnityEngine;
using MoreMountains.Tools;
using RandomProperties;

namespace MoreMountains.CorgiEngine 
{
	public class StaminaWeapon : Weapon
	{
		[Header("Stamina Weapon specific attributes")]
		public WeaponTypes StaminaWeaponType;
		public int StaminaCost = 40;
		public float attackTime = 3f;
		public int SecondaryStaminaCost = 50;
		public bool weaponUsedOk = false;

		public float freezeFrameInitialDelay;
		public float freezeFrameDuration;
		public bool HasSecondary;
		public bool SecondaryAttack;
		public float secondaryAttackTime;
		public float ConvictionGenerated;

		[Header("Combo Parameters")]
		public bool CanCombo;
		public int ComboPoints;
		public int DmgModifierCombo1;
		public int DmgModifierCombo2;
		public int DmgModifierSecondary;
		public float ComboDecayRate = 1.5f;	
		
		public override void Initialize ()
		{
			base.Initialize ();
		}

		/// <summary>
		/// True if the base weapon use check passes
		/// </summary>
		/// <returns><c>true</c>, if the weapon can be used, <c>false</c> otherwise.</returns>
		protected override bool WeaponUseCheck()
		{
			// Reset on every check so the flag reflects only the latest call.
			weaponUsedOk = false;
			if (base.WeaponUseCheck ()) {
				weaponUsedOk = true;
			}
			return weaponUsedOk;
		}

		protected override void WeaponUse()
		{
			base.WeaponUse ();
		}

		/// <summary>
		/// Disables the weapon if the weapon type isn't that of a bow
		/// </summary>
		public void DisableWeapon() 
		{
			// StaminaMeleeWeapon hides this method with its own DisableWeapon. The cast lets a
			// call through a StaminaWeapon reference reach that version. Bows and non-melee
			// instances do nothing.
			if (StaminaWeaponType != WeaponTypes.Bow) 
			{
				StaminaMeleeWeapon weapon = this as StaminaMeleeWeapon;

				if (weapon != null) {
					weapon.DisableWeapon();
				}
			}
		}
	}
}
