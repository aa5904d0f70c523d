using UnityEngine;
using Steamworks;
using MoreMountains.Tools;

// I'd highly suggest a look at the Steamworks API [docs](https://partner.steamgames.com/doc/api) for more background on achievements: steam user stats are a relatively complicated feature.


public class SteamStatsAndAchievements : MMEventListener<MMAchievementUnlockedEvent>
{ public enum Achievement : int
    {
        /// <summary>
        /// Order here sets each value's int, but Steam receives only ToString() of the member, so
        /// renaming a member changes the API name Steam looks up.
        /// </summary>
        ACH_UNTOUCHABLE,
        ACH_BOSSNOHIT,
        ACH_GOLD50,
        ACH_GOLD500,
        ACH_GOLD5000,
        ACH_GALUT,
        ACH_NATUMEN,
        ACH_PUMMELER,
        ACH_ALAKTHAM,
        ACH_NUNTRUM,
        ACH_BARLOG,
        ACH_UGRA,
        ACH_MAGPIE,
        ACH_RIZGORAN,
        ACH_OGROTH,
        ACH_KELLEN,
        ACH_MURGUL,
        ACH_ELDAMARA,
        ACH_SHELLIZYE,

        ACH_SIGILS1,
        ACH_SIGILS10,
        ACH_SIGILS30,
        ACH_BLOCK5,
        ACH_BLOCK25,
        ACH_BLOCK100,
        ACH_LEVELS1,
        ACH_LEVELS5,
        ACH_LEVELS10,
        ACH_LEVELS15,
        ACH_KILLDEMON,
        ACH_KILLGOBLIN,
        ACH_KILLGOLEM,
        ACH_KILLHUMAN,
        ACH_KILLSLIME,
        ACH_KILLSPIDER,
        ACH_KILLSKELETON,
        ACH_KILLRISEN,
        ACH_KILLBEAST,
        ACH_KILLORC,
        ACH_KILLCONSTRUCT,
        ACH_KILLMODARIAN,
        ACH_MAGRATH,
    };
    /// <summary>
    /// Lookup by corgi name scans this array, so entry order does not matter; a corgi name listed
    /// twice would only ever unlock the first entry.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[] {
        new Achievement_t(Achievement.ACH_UNTOUCHABLE, "untouchable", "Untouchable", "Complete a level without being hit even once"),
        new Achievement_t(Achievement.ACH_BOSSNOHIT, "bossnohit", "Was that a boss?", "Defeat a boss without being hit even once"),
        new Achievement_t(Achievement.ACH_GOLD50, "gold50", "Small Pouch", "Gather 50 gold"),
        new Achievement_t(Achievement.ACH_GOLD500, "gold500", "Chest of Gold", "Gather 500 gold"),
        new Achievement_t(Achievement.ACH_GOLD5000, "gold5000", "Dragon's Hoard", "Gather 5000 gold"),
        new Achievement_t(Achievement.ACH_GALUT, "galut", "The Restless Armor", "Defeat Galut's Raiments"),
        new Achievement_t(Achievement.ACH_NATUMEN, "natumen", "The Huntsman", "Defeat Natumen"),
        new Achievement_t(Achievement.ACH_PUMMELER, "pummeler", "Fists of Fury", "Defeat Baliah the Destroyer"),
        new Achievement_t(Achievement.ACH_ALAKTHAM, "alaktham", "Shadow Magic", "Defeat Alak'Tham"),
        new Achievement_t(Achievement.ACH_NUNTRUM, "nuntrum", "The Fallen King", "Defeat Nuntrum"),
        new Achievement_t(Achievement.ACH_BARLOG, "barlog", "The Devil Within", "Defeat Barlog Burning Blade"),
        new Achievement_t(Achievement.ACH_UGRA, "ugra", "Pest Control", "Defeat U'gra The Tremor"),
        new Achievement_t(Achievement.ACH_MAGPIE, "magpie", "Captain's Bounty", "Defeat Captain Magpie"),
        new Achievement_t(Achievement.ACH_RIZGORAN, "rizgoran", "Fire's Out", "Defeat Rizgoran the Burning Rage"),
        new Achievement_t(Achievement.ACH_OGROTH, "ogroth", "Tribal Might", "Defeat Ogroth Earthbinder"),
        new Achievement_t(Achievement.ACH_KELLEN, "kellen", "Curing Insanity", "Defeat Kellen The Mad Son"),
        new Achievement_t(Achievement.ACH_MURGUL, "murgul", "Cleansed!", "Defeat Murgul the Cleanser"),
        new Achievement_t(Achievement.ACH_ELDAMARA, "eldamara", "Vampiric Touch", "Defeat Eldamara"),
        new Achievement_t(Achievement.ACH_SHELLIZYE, "shellizye", "The Banshee Queen", "Defeat Shellizye"),
        new Achievement_t(Achievement.ACH_KILLMODARIAN, "killmodarian", "Drukandra's Trial", "Defeat Killmodarian"),
        new Achievement_t(Achievement.ACH_MAGRATH, "magrath", "The Final Sacrifice", "Defeat Magrath"),
        new Achievement_t(Achievement.ACH_BLOCK5, "block5", "Shield of Faith", "Block 5 attacks"),
        new Achievement_t(Achievement.ACH_BLOCK25, "block25", "In a protective bubble", "Block 25 attacks"),
        new Achievement_t(Achievement.ACH_BLOCK100, "block100", "Impervious", "Block 100 attacks"),
        new Achievement_t(Achievement.ACH_SIGILS1, "sigils1", "A Sigil of Power", "Obtain 1 sigil"),
        new Achievement_t(Achievement.ACH_SIGILS10, "sigils10", "Power of Old", "Obtain 10 sigils"),
        new Achievement_t(Achievement.ACH_SIGILS30, "sigils30", "Power Overwhelming", "Obtain 30 sigils"),
        new Achievement_t(Achievement.ACH_LEVELS1, "levels1", "Evil's First Touches", "Complete a level"),
        new Achievement_t(Achievement.ACH_LEVELS5, "levels5", "Dungeon Explorer", "Complete 5 levels"),
        new Achievement_t(Achievement.ACH_LEVELS10, "levels10", "Vanquisher", "Complete 10 levels"),
        new Achievement_t(Achievement.ACH_LEVELS15, "levels15", "Restorer of Balance", "Complete 15 levels"),
        new Achievement_t(Achievement.ACH_KILLBEAST, "killsBeast", "Beast Slayer", "Kill 15 Beasts"),
        new Achievement_t(Achievement.ACH_KILLDEMON, "killsDemon", "Demon Slayer", "Kill 15 Demons"),
        new Achievement_t(Achievement.ACH_KILLGOBLIN, "killsGoblin", "Goblin Slayer", "Kill 15 Goblins"),
        new Achievement_t(Achievement.ACH_KILLHUMAN, "killsHuman", "Human Slayer", "Kill 15 Humans"),
        new Achievement_t(Achievement.ACH_KILLORC, "killsOrc", "Orc Slayer", "Kill 15 Orcs"),
        new Achievement_t(Achievement.ACH_KILLRISEN, "killsRisen", "Risen Slayer", "Kill 15 Risen"),
        new Achievement_t(Achievement.ACH_KILLSLIME, "killsSlime", "Slime Slayer", "Kill 15 Slimes"),
        new Achievement_t(Achievement.ACH_KILLSKELETON, "killsSkeleton", "Skeleton Slayer", "Kill 15 Skeletons"),
        new Achievement_t(Achievement.ACH_KILLSPIDER, "killsSpider", "Spider Slayer", "Kill 15 Spiders"),
        new Achievement_t(Achievement.ACH_KILLCONSTRUCT, "killsConstruct", "Construct Slayer", "Kill 15 Constructs"),
        new Achievement_t(Achievement.ACH_KILLGOLEM, "killsGolem", "Golem Slayer", "Kill 15 Golems"),
    };

    /// <summary>
    /// Set by the constructor, so the most recently constructed instance wins.
    /// </summary>
    public static SteamStatsAndAchievements Instance; //Instance for easy persistent calling

    private CGameID m_GameID;

    /// <summary>
    /// Stays false until RequestCurrentStats succeeds, so UpdateHandler keeps retrying the request
    /// on each call.
    /// </summary>
    private bool m_bRequestedStats;
    /// <summary>
    /// Set only by a successful stats-received callback for this game; until then nothing is
    /// stored.
    /// </summary>
    private bool m_bStatsValid;
    /// <summary>
    /// Raised by an unlock and cleared only when StoreStats returns true, so a failed store is
    /// retried on the next UpdateHandler call.
    /// </summary>
    private bool m_bStoreStats = false;

    // Our local stats
    private float m_flGameFeetTraveled;
    private float m_ulTickCountGameStart;
    private double m_flGameDurationSeconds;

    private int m_nTotalGamesPlayed;
    private int m_nTotalNumWins;
    private int m_nTotalNumLosses;
    private float m_flTotalFeetTraveled;
    private float m_flMaxFeetTraveled;
    private float m_flAverageSpeed;


    /// <summary>
    /// Callback handles are kept in fields so the registrations stay referenced for the object's
    /// lifetime.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    public class Achievement_t
    {
        /// <summary>
        /// Converted with ToString() to form the Steam API name.
        /// </summary>
        public Achievement m_eAchievementID;
        /// <summary>
        /// Matched exactly and case-sensitively by UnlockAchievement(string).
        /// </summary>
        public string m_corgiName;
        public string m_strName;
        public string m_strDescription;
        /// <summary>
        /// Local copy only; overwritten from Steam when stats arrive.
        /// </summary>
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement
        /// </summary>
        /// <param name="achievementID">The "api" name used by Steam</param>
        /// <param name="corgiName">The name the corgi engine uses to grant the achievement</param>
        /// <param name="name">"Friendlier" name pulled from Steamworks</param>
        /// <param name="desc">Description, also pulled from Steamworks API</param>
        public Achievement_t(Achievement achievementID, string corgiName, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_corgiName = corgiName;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }


    /// <summary>
    /// Attaches the delegate functions to the steam API
    /// </summary>
    public SteamStatsAndAchievements()
    {
        // Instance is assigned before the Steam check, so it exists even when Steam is not
        // running, though callbacks are then never registered.
        Instance = this;
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Kept to filter callbacks that belong to other games.
        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
        MMEventManager.AddListener<MMAchievementUnlockedEvent>(this);

        // These need to be reset to get the stats upon an Assembly reload in the editor.
        m_bRequestedStats = false;
        m_bStatsValid = false;
    }

    /// <summary>
    /// Updates the steam API, at the moment just ensures it's valid and keeps it activated
    /// </summary>
    private void UpdateHandler()
    {
        // If Steam isn't initialized, don't do anything
        if (!SteamManager.Initialized)
        {
            return;
        }
        // Get info from Steam, request stats and achivements.
        if (!m_bRequestedStats)
        {
            // These need to be set to get the stats upon a restart in the editor.
            if (!SteamManager.Initialized)
            {
                // Unreachable in practice, since the outer check already returned when Steam was
                // not initialized.
                m_bRequestedStats = true;
                return;
            }

            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway.
            m_bRequestedStats = bSuccess;
        }

        // Storing before stats arrive is skipped; the pending flag stays set until a later call
        // after the stats callback.
        if (!m_bStatsValid)
        {
            return;
        }
            

        // Store stats if any were changed
        if (m_bStoreStats)
        {
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = (bSuccess == false);
            // Logged whether or not the store call succeeded.
            Debug.Log("called to store stats on steam");
        }
    }

    /// <summary>
    /// This finds the achievement object by its name That's used by Corgi Engine and tells steam to complete it
    /// </summary>
    /// <param name="corgiName">String name given to a similar to Achievement_t.m_corgiName </param>
    public void UnlockAchievement(string corgiName)
    {
        // Linear scan; an unknown name only logs, so a misspelled corgi name fails silently apart
        // from the log.
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            if (m_Achievements[i].m_corgiName == corgiName) {
                    UnlockAchievement(m_Achievements[i]);
                    return;
            }
        }
        Debug.Log("No Steam achievement named " + corgiName + " found");
    }

    /// <summary>
    /// Hands every unlock made through MMAchievementManager to Steam in the Steam version.
    /// </summary>
    public void OnMMEvent(MMAchievementUnlockedEvent unlocked)
    {
        if (GlobalLevelList.Instance.SteamVersion)
        {
            UnlockAchievement(unlocked.Achievement.AchievementID);
        }
    }

    /// <summary>
    /// Sets the provided achievement as unlocked, so it can be granted and storedd.
    /// </summary>
    /// <param name="achievement">The achievement to unlock</param>
    public void UnlockAchievement(Achievement_t achievement)
    {
        // Marked locally before Steam confirms; a later stats-received callback can overwrite it.
        achievement.m_bAchieved = true;

        // Steam only records the unlock locally here; it reaches the server through the StoreStats
        // call that UpdateHandler makes.
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
        Debug.Log("called to unlock steam achievement " + achievement.m_corgiName);
        // Flag the stats to be stored
        m_bStoreStats = true;
        // Stores immediately when stats are already valid; otherwise the flag waits for a later
        // UpdateHandler call.
        UpdateHandler();
    }

    // We have stats data from Steam. It is authoritative, so update
    // our data with those results now.
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                // Set before the achievements are read, so storing is allowed even if some reads
                // below fail.
                m_bStatsValid = true;

                // load achievements
                foreach (var ach in m_Achievements)
                {
                    // Writes straight into m_bAchieved; display strings are refreshed only when
                    // the read succeeds.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID +
                                         "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of zero means a full unlock rather than a progress notification.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }
}
