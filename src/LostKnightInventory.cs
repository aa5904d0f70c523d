using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>
/// The knight's items (keys, sigils, chests and lore ids) and armour sets, saved with the game.
/// Created with ScriptableObject.CreateInstance("LostKnightInventory"); the first one created becomes
/// Instance and later ones leave it in place, so entering a trial keeps what was collected.
/// </summary>
public class LostKnightInventory : ScriptableObject
{
	public static LostKnightInventory Instance;

	public List<string> inventory = new List<string>();
	public List<string> armorSets = new List<string>();

	public LostKnightInventory()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public bool Has(string item)
	{
		return inventory.Contains(item);
	}

	public void Add(string item)
	{
		inventory.Add(item);
	}

	/// Removes one of the item (a key is used up by its gate).
	public void Remove(string item)
	{
		inventory.Remove(item);
	}

	/// Adds the armour set (once) and puts the best one on the player.
	public void EquipArmorSet(string armorSet)
	{
		if (!armorSets.Contains(armorSet))
		{
			armorSets.Add(armorSet);
		}
		EquipOnLoad();
	}

	/// Tier of the best armour held: the number of sets collected (0 without armour).
	public int GetBestArmor()
	{
		return armorSets.Count;
	}

	/// Applies the held armour to the player: its health bar is redrawn from the raised maximum.
	public void EquipOnLoad()
	{
		if (LevelManager.Instance.Players.Count > 0)
		{
			LevelManager.Instance.Players[0].GetComponent<Health>().UpdateHealthBar();
		}
	}
}
