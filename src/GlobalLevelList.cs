/*
 * Holds the game's progress in one shared object reached through the static Instance: levels and
 * their unlock flags, skill points, currency, shards, sigils, boosts, kill counts, lore pages,
 * gemstones and keybindings. The constructor sets Instance and zeroes kill counters, loads
 * achievements, then calls Reset. Reset rebuilds empty economy state, tries to load the save file
 * and derives ability unlocks from skill points. A loaded save (Base64 text holding BSON) replaces
 * most fields wholesale through RebuildGame. Gameplay calls CompleteLevel, ConvertShards and
 * AddKill to change progress and feed achievements, and calls SaveGame or SaveKeybindings to
 * persist it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalLevelList
{
    /// <summary>
    /// Set to the most recently constructed instance; the manager scripts create one only when this
    /// is null.
    /// </summary>
    public static GlobalLevelList Instance;
    public List<Level> LevelList;
    public bool[] UnlockedLevels;
    public List<JournalPage> journalPages;
    public List<Gemstone> gemstones;

    /// <summary>
    /// Read by CompleteLevel to find which level to unlock next; when null, CompleteLevel only
    /// recounts achievements.
    /// </summary>
    public Level CurrentLevel;

    // List indices
    public int currentMenuIndex = 0;
    public int currentJournalIndex = 0;

    // Economy
    public Dictionary<string, int> skills;
    public const int MAX_SKILL_POINTS = 10;
    public const int MAX_BOOST_POINTS = 10;
    public const int SHARD_CONVERSION_RATE = 10;

    public int currency;
    public Dictionary<SigilType, int> Shards;
    public Dictionary<SigilType, int> Sigils;
    public Dictionary<SigilType, int> Boosts;
    /// <summary>
    /// Filled in the constructor only; neither Reset nor RebuildGame touches it, so kill counts are
    /// not taken from the save.
    /// </summary>
    public Dictionary<Monster, int> Kills;
    public List<string> LorePages;
    
    public Dictionary<string, KeyCode> Keybindings;

    // Currently non persistent currency
    public int unsavedCurrency;
    /// <summary>
    /// Rebuilt to zeros by BuildSkillTree and not restored by RebuildGame; ConvertShards clears one
    /// colour's entry on success.
    /// </summary>
    public Dictionary<SigilType, int> UnsavedShards;
    /// <summary>
    /// Four ability slots set by DetermineUnlockedSkills from pairs of skill points; Reset
    /// recreates them all false.
    /// </summary>
    public bool[] AbilityUnlocked;

    public bool SuppressLeftClick;

    public bool SuccessfulLoad = false;
    /// <summary>
    /// Scene name of the current level as stored in the save; only RebuildGame sets it.
    /// </summary>
    public string CLName;

    public int TotalDeathCount = 0;
    public int LevelDeathCount = 0;

	public bool SteamVersion;


    public GlobalLevelList()
    {
        SuccessfulLoad = false;

        Instance = this;

		if(SteamVersion && SteamStatsAndAchievements.Instance == null)
		{
			new SteamStatsAndAchievements();
		}

	    if (LevelList == null)
	    {
		    LevelList = new List<Level>();
	    }
		
		if(journalPages == null)
		{
			journalPages = new List<JournalPage>();
		}

		Kills = new Dictionary<Monster, int>();
		// Keys 0 to 11 are cast to Monster and zeroed so AddKill's increments and lookups find an
		// entry.
		for (int i = 0; i < 12; i++)
		{
			Kills[(Monster)i] = 0;
		}
		
	    MMAchievementManager.LoadAchievementList();
	    MMAchievementManager.LoadSavedAchievements();

		// Reset runs the save load, so every field set above is in place before a loaded save can
		// overwrite it.
		Reset();
    }

    public void Reset()
    {
	    // At construction LevelList is still empty, so this only acts when Reset is called later:
	    // every level is locked and only the first is reopened, before any load replaces the list.
	    if (LevelList != null && LevelList.Count > 0)
		{
			foreach (Level level in LevelList)
			{
				level.isUnlocked = false;
			}

			LevelList[0].isUnlocked = true;
		}
	    
	    TotalDeathCount = 0;

		currency = 0;
		unsavedCurrency = 0;

	    SuccessfulLoad = false;
	    // These fresh collections remain when no save loads; a successful load replaces gemstones,
	    // lore pages, skills, shards, sigils and boosts with the saved ones.
	    gemstones = new List<Gemstone>();
		BuildLorePages();
		BuildSkillTree();      
	    AbilityUnlocked = new bool[4];
	    
		// The order matters. The skill tree must exist before loading so that a failed load still
		// leaves valid keys. DetermineUnlockedSkills must run after loading so the ability slots
		// reflect the saved points.
		TryLoadGame();
		DetermineUnlockedSkills();

		LevelDeathCount = 0;
	}

	// Checks to see what level is defeated and set unlocks accordingly
	public void CompleteLevel()
    {
	    if (CurrentLevel != null)
	    {
		    Level nextLevel =
			    LevelList.Where(l => l.sceneName == CurrentLevel.nextLevel).SingleOrDefault();
		    if (nextLevel != null)
		    {
			    nextLevel.isUnlocked = true;
		    }
	    }

	    // num ends as the unlocked count minus two: with 7 unlocked levels it counts to 6, drops
	    // to 5, and unlocks levels1 and levels5, so the first threshold needs 3 unlocked levels.
	    int num = -1;
	    foreach (Level l in LevelList)
	    {
		    if (l.isUnlocked)
		    {
			    num++;
		    }
	    }

	    num--;

	    if (num >= 1)
	    {
		    MMAchievementManager.UnlockAchievement("levels1");
	    }
	    if (num >= 5)
	    {
		    MMAchievementManager.UnlockAchievement("levels5");
	    }
	    if (num >= 10)
	    {
		    MMAchievementManager.UnlockAchievement("levels10");
	    }
	    if (num >= 15)
	    {
		    MMAchievementManager.UnlockAchievement("levels15");
	    }
    }

    /// <summary>
    /// Each slot opens when its two paired skills total at least 4: slot 0 roll and stamina, 1
    /// conviction and abilities, 2 armor and shield, 3 mace and maceStun. For example, mace 3 plus
    /// maceStun 1 sums to 4, so slot 3 opens; hammer is not read. Values go through the static
    /// Instance, and every key must exist in skills or the lookup throws KeyNotFoundException.
    /// </summary>
    void DetermineUnlockedSkills()
    {
	    int check = Instance.skills["mace"] + Instance.skills["maceStun"];
	    if (check >= 4)
	    {
		    Instance.AbilityUnlocked[3] = true;
	    }
	    else
	    {
		    Instance.AbilityUnlocked[3] = false;
	    }
	    
	    check = Instance.skills["armor"] + Instance.skills["shield"];
	    if (check >= 4)
	    {
		    Instance.AbilityUnlocked[2] = true;
	    }
	    else
	    {
		    Instance.AbilityUnlocked[2] = false;
	    }
	    
	    check = Instance.skills["conviction"] + Instance.skills["abilities"];
	    if (check >= 4)
	    {
		    Instance.AbilityUnlocked[1] = true;
	    }
	    else
	    {
		    Instance.AbilityUnlocked[1] = false;
	    }
	    
	    check = Instance.skills["roll"] + Instance.skills["stamina"];
	    if (check >= 4)
	    {
		    Instance.AbilityUnlocked[0] = true;
	    }
	    else
	    {
		    Instance.AbilityUnlocked[0] = false;
	    }
    }

    /// <summary>
    /// True only when all five gemstones are held and the active scene is The Crossing of Stars;
    /// duplicates in the list change nothing.
    /// </summary>
    public bool HasAllGemstones()
    {

	    bool has = true;

	    if (!gemstones.Contains(Gemstone.Earth) || 
	        !gemstones.Contains(Gemstone.Air) ||
	        !gemstones.Contains(Gemstone.Chaos) ||
	        !gemstones.Contains(Gemstone.Fire) ||
	        !gemstones.Contains(Gemstone.Water) ||
	        SceneManager.GetActiveScene().name != "The Crossing of Stars")
	    {
			has = false;
	    }

	    return has;
    }

	/// <summary>
	/// Returns null when no level has that scene name; SingleOrDefault throws if more than one
	/// does.
	/// </summary>
	public Level GetLevel(string name)
	{
		return LevelList.Where(l => l.sceneName == name).SingleOrDefault();
	}
	
	private void BuildLorePages()
	{
		LorePages =  new List<string>();
	}

	/// <summary>
	/// Only the four sigil colours get entries, so any other SigilType throws on lookup in these
	/// dictionaries. The skills dictionary gets nine keys, eight of which DetermineUnlockedSkills
	/// reads.
	/// </summary>
	private void BuildSkillTree()
	{
		Shards = new Dictionary<SigilType, int>();
		Shards[SigilType.Red] = 0;
		Shards[SigilType.Blue] = 0;
		Shards[SigilType.Yellow] = 0;
		Shards[SigilType.White] = 0;
		
		UnsavedShards = new Dictionary<SigilType, int>();
		UnsavedShards[SigilType.Red] = 0;
		UnsavedShards[SigilType.Blue] = 0;
		UnsavedShards[SigilType.Yellow] = 0;
		UnsavedShards[SigilType.White] = 0;
		
		Boosts = new Dictionary<SigilType, int>();
		Boosts[SigilType.Red] = 0;
		Boosts[SigilType.Blue] = 0;
		Boosts[SigilType.Yellow] = 0;
		Boosts[SigilType.White] = 0;
		
		Sigils = new Dictionary<SigilType, int>();
		Sigils[SigilType.Red] = 0;
		Sigils[SigilType.Blue] = 0;
		Sigils[SigilType.Yellow] = 0;
		Sigils[SigilType.White] = 0;

		// sets skill tree keys
		skills = new Dictionary<string, int>();
		skills["mace"] = 0;
		skills["maceStun"] = 0;

		skills["roll"] = 0;
		skills["stamina"] = 0;

		skills["armor"] = 0;
		skills["shield"] = 0;

		skills["conviction"] = 0;
		skills["abilities"] = 0;
		skills["hammer"] = 0;
	}

	/// <summary>
	/// Converts one batch per call. With 23 red shards it leaves 13, adds one red sigil and returns
	/// true; below 10 it changes nothing and returns false.
	/// </summary>
	public bool ConvertShards(SigilType type)
	{
		if (Shards[type] >= SHARD_CONVERSION_RATE)
		{
			Shards[type] -= SHARD_CONVERSION_RATE;
			UnsavedShards[type] = 0;
			Sigils[type]++;

			MMAchievementManager.AddProgress("sigils1", 1);
			MMAchievementManager.AddProgress("sigils10", 1);
			MMAchievementManager.AddProgress("sigils30", 1);
			return true;
		}

		return false;
	}
	
	
	/// <summary>
	/// Every call re-checks all eleven listed monster types against 15, so unlock requests repeat
	/// for types already past the threshold.
	/// </summary>
	public void AddKill(Monster type)
	{
		Kills[type]++;

		if (Kills[Monster.Demon] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsDemon");
		}
		
		if (Kills[Monster.Goblin] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsGoblin");
		}
		
		if (Kills[Monster.Golem] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsGolem");
		}
		
		if (Kills[Monster.Human] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsHuman");
		}
		
		if (Kills[Monster.Skeleton] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsSkeleton");
		}
		
		if (Kills[Monster.Slime] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsSlime");
		}
		
		if (Kills[Monster.Spider] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsSpider");
		}
		
		if (Kills[Monster.Beast] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsBeast");
		}
		
		if (Kills[Monster.Construct] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsConstruct");
		}
		
		if (Kills[Monster.Risen] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsRisen");
		}
		
		if (Kills[Monster.Orc] >= 15)
		{
			MMAchievementManager.UnlockAchievement("killsOrc");
		}
	}

	/// <summary>
	/// Snapshots the primary and alternate key of each input button, storing Dash under Roll; Shoot
	/// and Block keep only their alternates. InputManager.Instance must exist, and the map is
	/// written by SaveGame at the end.
	/// </summary>
	public void SaveKeybindings()
	{
		Keybindings = new Dictionary<string, KeyCode>();

		Keybindings["Roll"] = InputManager.Instance.GetButton("Dash").ButtonKeyCode;
		Keybindings["Jump"] = InputManager.Instance.GetButton("Jump").ButtonKeyCode;
		Keybindings["Ability1"] = InputManager.Instance.GetButton("Ability1").ButtonKeyCode;
		Keybindings["Ability2"] = InputManager.Instance.GetButton("Ability2").ButtonKeyCode;
		Keybindings["Ability3"] = InputManager.Instance.GetButton("Ability3").ButtonKeyCode;
		Keybindings["Ability4"] = InputManager.Instance.GetButton("Ability4").ButtonKeyCode;
		Keybindings["Ability5"] = InputManager.Instance.GetButton("Ability5").ButtonKeyCode;
		Keybindings["UseButton"] = InputManager.Instance.GetButton("UseButton").ButtonKeyCode;
		Keybindings["RollAlt"] = InputManager.Instance.GetButton("Dash").ButtonKeyCodeAlt;
		Keybindings["JumpAlt"] = InputManager.Instance.GetButton("Jump").ButtonKeyCodeAlt;
		Keybindings["Ability1Alt"] = InputManager.Instance.GetButton("Ability1").ButtonKeyCodeAlt;
		Keybindings["Ability2Alt"] = InputManager.Instance.GetButton("Ability2").ButtonKeyCodeAlt;
		Keybindings["Ability3Alt"] = InputManager.Instance.GetButton("Ability3").ButtonKeyCodeAlt;
		Keybindings["Ability4Alt"] = InputManager.Instance.GetButton("Ability4").ButtonKeyCodeAlt;
		Keybindings["Ability5Alt"] = InputManager.Instance.GetButton("Ability5").ButtonKeyCodeAlt;
		Keybindings["UseButtonAlt"] = InputManager.Instance.GetButton("UseButton").ButtonKeyCodeAlt;
		Keybindings["ShootAlt"] = InputManager.Instance.GetButton("Shoot").ButtonKeyCodeAlt;
		Keybindings["BlockAlt"] = InputManager.Instance.GetButton("Block").ButtonKeyCodeAlt;

		SaveGame();
	}

	/// <summary>
	/// Each save builds a new SaveData and calls Save before SaveGame on it.
	/// </summary>
	public void SaveGame()
	{
		SaveData sd = new SaveData();
		sd.Save();
		sd.SaveGame();
	}
	

	/// <summary>
	/// The file holds Base64 text of BSON. A missing file leaves current state and SuccessfulLoad
	/// untouched, and so does text that is not valid Base64, which is reported as an invalid save.
	/// </summary>
	public void TryLoadGame()
	{
		// Only a FormatException from bad Base64 is caught here; other exceptions from reading the
		// file or rebuilding state reach the caller.
		bool result = File.Exists(Application.persistentDataPath + "/saveGame.dat");
		if (result)
		{
			try
			{
				LoadGame(Convert.FromBase64String(File.ReadAllText((Application.persistentDataPath + "/saveGame.dat"))));
			}
			catch (FormatException)
			{
				Debug.Log("Something screwed up! That was not a valid save");
			}
		}
		else
		{
			Debug.Log("Save file not there");
		}
	}

	/// <summary>
	/// Data that does not deserialize, or deserializes to null, is reported and leaves state and
	/// SuccessfulLoad unchanged. Any other result replaces the whole state.
	/// </summary>
	public void LoadGame(byte[] gameData)
	{
		SaveData sd = null;

		try
		{
			// Newtonsoft's BsonReader reads the decoded bytes; any exception while deserializing
			// is caught and logged, leaving sd null.
			using (MemoryStream ms = new MemoryStream(gameData))
			using (BsonReader reader = new BsonReader(ms))
			{
				JsonSerializer serializer = new JsonSerializer();
				sd = serializer.Deserialize<SaveData>(reader);
			}
		}
		catch
		{
			Debug.Log("Something screwed up! That was not a valid save");
		}

		if (sd == null)
		{
			Debug.Log("Something screwed up! That was not a valid save");
			return;
		}

		// SuccessfulLoad is set only after RebuildGame returns, so an exception while rebuilding
		// leaves it as it was.
		RebuildGame(sd);
		SuccessfulLoad = true;
	}

	/// <summary>
	/// Assigns the saved collections themselves, so these fields share objects with sd, and a null
	/// in the save becomes null here. UnsavedShards, Kills, AbilityUnlocked and unsavedCurrency are
	/// not restored.
	/// </summary>
	public void RebuildGame(SaveData sd)
	{
		LevelList = sd.levelList;
		gemstones = sd.gemstones;
		skills = sd.skills;

		currency = sd.currency;
		Shards = sd.Shards;
		Sigils = sd.Sigils;
		Boosts = sd.Boosts;
		CLName = sd.CurrentLevel;
		LorePages = sd.LorePages;
		TotalDeathCount = sd.TotalDeathCount;

		// The inventory object must exist before the two assignments below; CreateInstance is
		// called by type name.
		if (LostKnightInventory.Instance == null)
		{
			ScriptableObject.CreateInstance("LostKnightInventory");
		}
		
		LostKnightInventory.Instance.inventory = sd.inventory;
		LostKnightInventory.Instance.armorSets = sd.armorSets;

		// Keybindings is set first so it already holds the saved map when
		// InputManager.Instance.LoadKeybindings is called.
		Keybindings = sd.Keybindings;
		InputManager.Instance.LoadKeybindings();
	}
}
