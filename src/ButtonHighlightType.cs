/// What a HUD button of ButtonHighlights stands for.
public enum ButtonHighlightType
{
    Attack, Block, Ability1, Ability2, Ability3, Ability4, Ability5,
    InspiringBuff, CritBuff, ShieldBuff, StaminaRegenBuff,
    KeyIcon, JournalIcon, SkillsIcon, LoreIcon, ConvictionGlobe
}
