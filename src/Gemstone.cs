/// The five gemstones of the amulet; all five are needed in "The Crossing of Stars".
public enum Gemstone
{
	Earth,
	Air,
	Chaos,
	Fire,
	Water
}
