/*
 * Holds the game state written to disk. Save copies the fields from GlobalLevelList and
 * LostKnightInventory into this object. SaveGame serializes this object as BSON, encodes it in
 * Base64 and writes it to saveGame.dat under Application.persistentDataPath. The collections are
 * taken by reference, so they follow later changes in the global objects until they are written.
 * SaveGame writes whatever this instance holds, so Save must run on it first for the file to hold
 * current values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json;

public class SaveData
{
    public List<Level> levelList;
    public List<Gemstone> gemstones;
    public Dictionary<string, int> skills;
    public int currency;
    public Dictionary<SigilType, int> Shards;
    public Dictionary<SigilType, int> Sigils;
    public Dictionary<SigilType, int> Boosts;
    public List<string> LorePages;
    public List<string> inventory;
    public List<string> armorSets;
    public Dictionary<string, KeyCode> Keybindings;
    public bool[] AbilityUnlocked;
    public string CurrentLevel;
    public int TotalDeathCount;
    public void Save()
    {
        levelList = GlobalLevelList.Instance.LevelList;
        gemstones = GlobalLevelList.Instance.gemstones;
        skills = GlobalLevelList.Instance.skills;
        currency = GlobalLevelList.Instance.currency;
        Shards = GlobalLevelList.Instance.Shards;
        Sigils = GlobalLevelList.Instance.Sigils;
        Boosts = GlobalLevelList.Instance.Boosts;
        LorePages = GlobalLevelList.Instance.LorePages;
        TotalDeathCount = GlobalLevelList.Instance.TotalDeathCount;

        // When no current level is set, CurrentLevel keeps its previous value, which is null on a
        // new object.
        if (GlobalLevelList.Instance.CurrentLevel != null)
        {
            CurrentLevel = GlobalLevelList.Instance.CurrentLevel.sceneName;
        }

        // Without an inventory instance, inventory and armorSets are left as they were.
        if (LostKnightInventory.Instance != null)
        {
            inventory = LostKnightInventory.Instance.inventory;
            armorSets = LostKnightInventory.Instance.armorSets;
        }

        SaveKeybindings();
    }

    public void SaveKeybindings()
    {
        Keybindings = GlobalLevelList.Instance.Keybindings;
    }

	public void SaveGame(){
        var json = new byte[0];
        using (MemoryStream ms = new MemoryStream())
        {
            using (BsonWriter writer = new BsonWriter(ms))
            {
                // Ignore skips a member that would point back to an object already being written,
                // instead of failing on the loop.
                var settings = new JsonSerializerSettings()
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                };
                JsonSerializer serializer = new JsonSerializer();
                serializer = JsonSerializer.Create(settings);
                serializer.Serialize(writer, this);

            }
            json = ms.ToArray ();

            SaveData sd = new SaveData();
            sd.Save();

            // BSON is binary, so it is Base64-encoded before being written as text.
            string dataString = System.Convert.ToBase64String(json);
            File.WriteAllText (Application.persistentDataPath + "/saveGame.dat", dataString);
        }
    }

}
