using System;

/// <summary>
/// What an enemy drops when it dies: shards of its main sigil colour (up to maxDrop) and between
/// minGold and maxGold coins.
/// </summary>
[Serializable]
public class LootProfile
{
    public SigilType mainDrop;
    public int maxDrop = 1;
    public int minGold;
    public int maxGold;
}
