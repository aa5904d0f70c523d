using System;

/// <summary>
/// One entry of a skill node's price: an amount of sigils of one colour.
/// </summary>
[Serializable]
public class SkillCost
{
    public SigilType type;
    public int amount;
}
