/// The ability a hit came from, recorded by Health for that one hit.
public enum AbilityType { None, NoDirection, GenericStun, Cleave, ShieldSlam, Smite }
