/// The weapon families a StaminaWeapon can be.
public enum WeaponTypes { None, Sword, Mace, Hammer, Book, Bow }
