/// The weapon families a StaminaWeapon can be; the sword-and-shield weapon is named both Sword and Mace.
public enum WeaponTypes { None, Sword, Mace = Sword, Hammer, Book, Bow }
