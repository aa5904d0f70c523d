/// The four sigil colours; callers cast 0 to 3 to it.
public enum SigilType
{
	Red = 0,
	Blue = 1,
	Yellow = 2,
	White = 3
}
