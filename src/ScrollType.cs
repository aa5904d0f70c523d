/// The four scrolls (0 to 3, PickableScroll draws one at random); _COUT_ means no scroll held.
public enum ScrollType { Lightbolt = 0, SealVigor = 1, SealFaith = 2, LayOnHands = 3, _COUT_ }
