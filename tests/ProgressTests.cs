/*
 * Drives the game's progress store, GlobalLevelList, through the menu scene, the save file, the
 * achievement lists and Steam stats, and checks each job by its visible effect. Most tests load
 * "3DMenu" with Menu(), then read the trial and journal pages through
 * GlobalLevelListManager.Instance and the shared progress through GlobalLevelList.Instance. Save
 * tests write through SaveGame, drop the instance and build a new one, which reads the file back
 * from the per-test data folder that TestScene sets up. Trigger-driven jobs place a Player and a
 * Zone at the origin so their colliders overlap, then step EngineLoop so the engine reacts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// Progress, saving, the trial menu, the journal and achievements (jobs P1-P6), through the menu scene.
public class ProgressTests : TestScene
{
    public ProgressTests()
    {
        // This runs in the constructor, so the registration happens before every scene load in
        // this class.
        Scenes.Register();
    }

    /// <summary>
    /// Progress is read fresh on each use, so once Instance is set to null or a new GlobalLevelList
    /// is built, later reads see the new store.
    /// </summary>
    static GlobalLevelList Progress => GlobalLevelList.Instance;

    /// <summary>
    /// The manager is read straight after LoadScene with no step between, so the tests depend on
    /// the load having built the menu by the time it returns.
    /// </summary>
    static GlobalLevelListManager Menu()
    {
        SceneManager.LoadScene("3DMenu");
        return GlobalLevelListManager.Instance;
    }

    /// <summary>
    /// Index i counts trial pages from 0 in list order, and LevelBehaviour holds the name, flavor,
    /// lock overlay and enter label that the tests assert.
    /// </summary>
    static LevelBehaviour Trial(int i) => GlobalLevelListManager.Instance.TrialPages[i].GetComponent<LevelBehaviour>();

    /// <summary>
    /// Invokes onClick on the Button that is the parent of the enter label, which fires its
    /// listeners directly with no pointer input and no frame step.
    /// </summary>
    static void Enter(int i) => Trial(i).EnterText.transform.parent.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Single throws when no journal page carries the name or when more than one does, so a missing
    /// or duplicated page fails the test instead of picking one.
    /// </summary>
    static JournalPageBehaviour Journal(string name) =>
        GlobalLevelListManager.Instance.JournalPages.Select(p => p.GetComponent<JournalPageBehaviour>()).Single(j => j.pageName == name);

    static MMAchievement Achievement(string id) => MMAchievementManager.AchievementsList.Single(a => a.AchievementID == id);

    static bool OnSteam(string apiName)
    {
        // The bool return value is ignored, and only the out flag is returned.
        SteamUserStats.GetAchievement(apiName, out bool achieved);
        return achieved;
    }

    static string Logged(Action action)
    {
        // Console.Out is swapped for a StringWriter and restored in finally, so later output goes
        // back to the real console even when the action throws, and the exception still reaches
        // the test.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    static T Zone<T>(Action<T> setup) where T : Component
    {
        // The object stays inactive while the trigger box and the component are added and setup
        // runs, so the component's enable-time code first runs with the fields that setup chose.
        // The box sits at the origin, where Player() also stands by default, so the two overlap.
        var zone = new GameObject(typeof(T).Name);
        zone.SetActive(false);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        setup(zone.AddComponent<T>());
        zone.SetActive(true);
        return zone.GetComponent<T>();
    }

    [Fact]
    public void P1_MenuShowsTheTrialsAndOpensOnTheLastUnlockedPair()
    {
        Menu();
        // There are 11 trials, and only the first pair of pages is active at the start: page 0
        // unlocked with its Enter label, page 1 shown behind its lock overlay, page 2 hidden.
        Assert.Equal(11, Progress.LevelList.Count);
        Assert.Equal("The Sunken Chapel", Trial(0).TrialName.text);
        Assert.Equal("A flooded chapel where the first trial begins.", Trial(0).TrialFlavor.text);
        Assert.False(Trial(0).LevelLocked.activeSelf);
        Assert.Equal("Enter", Trial(0).EnterText.text);
        Assert.True(Trial(1).LevelLocked.activeSelf);
        Assert.False(Trial(2).gameObject.activeSelf);

        // Unlocks indexes 0 to 4 and saves, and clearing Instance makes the next Menu() rebuild
        // the store from the file. The last unlocked index, 4, becomes currentMenuIndex, so the
        // pair 4 and 5 is shown, page 3 is hidden and page 5 stays locked.
        for (int i = 0; i < 5; i++) Progress.LevelList[i].isUnlocked = true;
        Progress.SaveGame();
        GlobalLevelList.Instance = null;
        Menu();
        Assert.Equal(4, Progress.currentMenuIndex);
        Assert.True(Trial(4).gameObject.activeSelf && Trial(5).gameObject.activeSelf);
        Assert.False(Trial(3).gameObject.activeSelf);
        Assert.False(Trial(4).LevelLocked.activeSelf);
        Assert.True(Trial(5).LevelLocked.activeSelf);
    }

    [Fact]
    public void P2_EnterLoadsAnUnlockedTrialAndALockedOneDoesNothing()
    {
        Menu();
        // Page 1 is still locked, so its button leaves the menu scene active and sets no
        // CurrentLevel.
        Enter(1);
        Assert.Equal("3DMenu", SceneManager.GetActiveScene().name);
        Assert.Null(Progress.CurrentLevel);

        // The unlocked first trial loads the scene named after it and becomes CurrentLevel.
        Enter(0);
        Assert.Equal("The Sunken Chapel", SceneManager.GetActiveScene().name);
        Assert.Equal("The Sunken Chapel", Progress.CurrentLevel.sceneName);
    }

    [Fact]
    public void P3_TheSaveHoldsEveryFieldAndLoadsBack()
    {
        // The test relies on the constructor setting GlobalLevelList.Instance, which Progress
        // reads on every line below.
        new GlobalLevelList();
        // Two levels are built by hand so the list, the unlock flags and the current level's name
        // can be checked exactly after the round trip: only A is unlocked, and B is current.
        Progress.LevelList = new List<Level> { new Level { sceneName = "A", isUnlocked = true, nextLevel = "B" }, new Level { LevelID = 1, sceneName = "B" } };
        Progress.CurrentLevel = Progress.LevelList[1];
        Progress.gemstones.Add(Gemstone.Fire);
        // After loading, the mace level of 3 is expected back as AbilityUnlocked[3] being true.
        Progress.skills["mace"] = 3;
        Progress.skills["maceStun"] = 1;
        Progress.currency = 120;
        Progress.Shards[SigilType.Blue] = 7;
        Progress.Sigils[SigilType.Red] = 2;
        Progress.Boosts[SigilType.White] = 1;
        Progress.LorePages.Add("lore1");
        Progress.TotalDeathCount = 9;
        // The instance is created by type name, and the next line relies on this call setting
        // LostKnightInventory.Instance.
        ScriptableObject.CreateInstance("LostKnightInventory");
        LostKnightInventory.Instance.Add("key1");
        LostKnightInventory.Instance.EquipArmorSet("Knight");
        InputManager.Instance.GetButton("Dash").ButtonKeyCode = KeyCode.C;
        Progress.SaveKeybindings();
        // The result is discarded; the call throws FormatException when the file is not Base64
        // text, so this line checks the save's encoding.
        Convert.FromBase64String(File.ReadAllText(Path.Combine(DataPath, "saveGame.dat")));

        // Resetting the engine, clearing the inventory and building a new store leave the file as
        // the only source for every value asserted below.
        EngineLoop.Reset();
        LostKnightInventory.Instance = null;
        new GlobalLevelList();
        Assert.True(Progress.SuccessfulLoad);
        Assert.Equal(new[] { "A", "B" }, Progress.LevelList.Select(l => l.sceneName));
        Assert.True(Progress.LevelList[0].isUnlocked && !Progress.LevelList[1].isUnlocked);
        Assert.Equal("B", Progress.CLName);
        Assert.Equal(new[] { Gemstone.Fire }, Progress.gemstones);
        Assert.True(Progress.AbilityUnlocked[3]);
        Assert.Equal(120, Progress.currency);
        Assert.Equal(7, Progress.Shards[SigilType.Blue]);
        Assert.Equal(2, Progress.Sigils[SigilType.Red]);
        Assert.Equal(1, Progress.Boosts[SigilType.White]);
        Assert.Equal(new[] { "lore1" }, Progress.LorePages);
        Assert.Equal(9, Progress.TotalDeathCount);
        Assert.Equal(new[] { "key1" }, LostKnightInventory.Instance.inventory);
        Assert.Equal(1, LostKnightInventory.Instance.GetBestArmor());
        Assert.Equal(KeyCode.C, Progress.Keybindings["Roll"]);
        Assert.Equal(KeyCode.C, InputManager.Instance.GetButton("Dash").ButtonKeyCode);
    }

    [Fact]
    public void P3_AMissingSaveIsLoggedAndKeepsTheDefaults_ResetLevelListStartsOver()
    {
        // The data folder is new for each test, so no save file exists; building the menu must log
        // the miss and keep currency and sigils at zero.
        GlobalLevelListManager manager = null;
        Assert.Contains("Save file not there", Logged(() => manager = Menu()));
        Assert.False(Progress.SuccessfulLoad);
        Assert.Equal(0, Progress.currency);
        Assert.Equal(0, Progress.Sigils[SigilType.Red]);

        // With every level unlocked and the menu on page 6, ResetLevelList must leave exactly one
        // level unlocked, return to page 0 and refresh the pages so the first pair shows with page
        // 1 locked.
        Progress.LevelList.ForEach(l => l.isUnlocked = true);
        Progress.currentMenuIndex = 6;
        manager.ResetLevelList();
        Assert.Equal(1, Progress.LevelList.Count(l => l.isUnlocked));
        Assert.Equal(0, Progress.currentMenuIndex);
        Assert.True(Trial(1).LevelLocked.activeSelf);
        Assert.True(Trial(0).gameObject.activeSelf);
    }

    [Fact]
    public void P4_FinishingATrialUnlocksTheNextGrantsTheAchievementsAndLoadsIt()
    {
        // Level 1 is unlocked and current, and it holds 4 unsaved red shards that finishing the
        // trial must clear.
        Menu();
        Progress.LevelList[1].isUnlocked = true;
        Progress.CurrentLevel = Progress.LevelList[1];
        Progress.UnsavedShards[SigilType.Red] = 4;
        // The player and the finish zone both sit at the origin; one step lets the overlap
        // register before E is held for a frame through the use-button ability.
        Player();
        Zone<FinishLKLevel>(f => { });
        EngineLoop.Step();
        Press(KeyCode.E);

        // Finishing is expected to unlock the next level, grant both achievements, write the save
        // file and load the next trial as the current level.
        Assert.True(Progress.LevelList[2].isUnlocked);
        Assert.Equal(0, Progress.UnsavedShards[SigilType.Red]);
        Assert.True(Achievement("levels1").UnlockedStatus);
        Assert.True(Achievement("untouchable").UnlockedStatus);
        Assert.Equal("The Hollow Mine", Progress.CurrentLevel.sceneName);
        Assert.Equal("The Hollow Mine", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Path.Combine(DataPath, "saveGame.dat")));
    }

    [Fact]
    public void P4_FinishingTheCrossingOfStarsGoesToTheEnding()
    {
        Menu();
        // This is the last level in the list, and AutoActivation makes the zone fire on contact
        // without a key press; two steps are enough to reach the "End 1" scene.
        Progress.CurrentLevel = Progress.LevelList.Last();
        Player();
        Zone<FinishLKLevel>(f => f.AutoActivation = true);
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Equal("End 1", SceneManager.GetActiveScene().name);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<EndingSceneManager>());
    }

    [Fact]
    public void P5_APagePickedInATrialShowsInTheJournal()
    {
        Menu();
        // Before the pickup, the menu's page image is hidden and the page is locked in progress.
        Assert.False(Journal("First Page").img.enabled);
        Assert.False(Progress.journalPages.Single(p => p.name == "First Page").isUnlocked);

        Player();
        // Two steps let the pickup trigger and destroy its object. The check page == null uses
        // Unity's overloaded equality, which is true for a destroyed object even though the C#
        // reference remains, so Assert.Null would not work here.
        PickableJournalPage page = Zone<PickableJournalPage>(p => p.itemName = "First Page");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.True(page == null);
        Assert.True(Progress.journalPages.Single(p => p.name == "First Page").isUnlocked);

        // Picking up a page that is already unlocked still removes the pickup after one step.
        PickableJournalPage again = Zone<PickableJournalPage>(p => p.itemName = "First Page");
        EngineLoop.Step();
        Assert.True(again == null);

        // A page tagged JournalPage and named after the unlocked page, for the in-trial journal to
        // find.
        var trialPage = new GameObject("Trial journal page") { tag = "JournalPage" };
        JournalPageBehaviour shown = trialPage.AddComponent<JournalPageBehaviour>();
        shown.pageName = "First Page";
        shown.img = trialPage.AddComponent<Image>();
        // The journal is built inactive so that menuTurnPage is assigned before its enable-time
        // code runs on activation.
        var trialJournal = new GameObject("In-trial journal");
        trialJournal.SetActive(false);
        trialJournal.AddComponent<InTrialJournalManager>().menuTurnPage = trialJournal.AddComponent<MenuTurnPage>();
        trialJournal.SetActive(true);
        Assert.True(shown.img.enabled);

        // Back in the menu, only the unlocked page shows its image.
        Menu();
        Assert.True(Journal("First Page").img.enabled);
        Assert.False(Journal("Second Page").img.enabled);
    }

    [Fact]
    public void P6_AnUnlockReachesSteamInTheSteamVersion()
    {
        // The log of loading the menu plus one step is expected to contain the current user's
        // name.
        Assert.Contains(Environment.UserName, Logged(() => { Menu(); EngineLoop.Step(); }));
        // Fifteen orc kills reach the killsOrc goal, which is expected to unlock it locally and
        // set ACH_KILLORC on Steam.
        for (int i = 0; i < 15; i++) Progress.AddKill(Monster.Orc);
        Assert.True(Achievement("killsOrc").UnlockedStatus);
        Assert.True(OnSteam("ACH_KILLORC"));

        // Once Steam has sent the stats, the next unlock stores them and Steam reports both.
        string log = Logged(() =>
        {
            EngineLoop.Step();
            MMAchievementManager.UnlockAchievement("bossnohit");
            EngineLoop.Step();
        });
        Assert.Contains("Achievement 'ACH_KILLORC' unlocked!", log);
        Assert.Contains("Achievement 'ACH_BOSSNOHIT' unlocked!", log);
    }

    [Fact]
    public void P6_OutsideTheSteamVersionUnlocksStayOffSteam()
    {
        Menu();
        // SteamVersion is cleared after the menu loads, so the same 15 kills unlock killsGoblin
        // locally while Steam never reports ACH_KILLGOBLIN.
        Progress.SteamVersion = false;
        for (int i = 0; i < 15; i++) Progress.AddKill(Monster.Goblin);
        Assert.True(Achievement("killsGoblin").UnlockedStatus);
        Assert.False(OnSteam("ACH_KILLGOBLIN"));
    }

    [Fact]
    public void SigilAchievementsUnlockAtTheirGoalAndAreSaved()
    {
        new GlobalLevelList();
        // Starting from 105 red shards, each conversion is expected to cost 10. Nine conversions
        // give 9 sigils and unlock sigils1; the tenth gives 10 sigils with 5 shards left and
        // reaches sigils10.
        Progress.Shards[SigilType.Red] = 105;
        for (int i = 0; i < 9; i++) Progress.ConvertShards(SigilType.Red);
        Assert.True(Achievement("sigils1").UnlockedStatus);
        Assert.False(Achievement("sigils10").UnlockedStatus);
        Progress.ConvertShards(SigilType.Red);
        Assert.Equal(10, Progress.Sigils[SigilType.Red]);
        Assert.Equal(5, Progress.Shards[SigilType.Red]);
        Assert.True(Achievement("sigils10").UnlockedStatus);

        // Reloading the plain list clears the unlock and loading the saved list restores it, which
        // shows unlocks are saved as they happen; sigils30 carries progress 10 but stays locked.
        MMAchievementManager.LoadAchievementList();
        Assert.False(Achievement("sigils10").UnlockedStatus);
        MMAchievementManager.LoadSavedAchievements();
        Assert.True(Achievement("sigils10").UnlockedStatus);
        Assert.Equal(10, Achievement("sigils30").ProgressCurrent);
        Assert.False(Achievement("sigils30").UnlockedStatus);
    }

    [Fact]
    public void TurningPagesStaysWithinTheOpenCategory()
    {
        GlobalLevelListManager manager = Menu();
        // Turning back from page 0 stays at 0, and ten turns forward end on 10, the last of the 11
        // trials, shown alone with the Next button hidden.
        manager.menuTurnPage.PreviousPage();
        Assert.Equal(0, Progress.currentMenuIndex);
        for (int i = 0; i < 10; i++) manager.menuTurnPage.NextPage();
        Assert.Equal(10, Progress.currentMenuIndex);
        Assert.True(Trial(10).gameObject.activeSelf);
        Assert.False(Trial(9).gameObject.activeSelf);
        Assert.False(manager.menuTurnPage.NextButton.activeSelf);

        // After switching to the journal, a forward turn moves only currentJournalIndex, to 2, and
        // leaves the trial index at 10.
        manager.menuSwitcher.SwitchCategory();
        manager.menuTurnPage.NextPage();
        Assert.Equal(2, Progress.currentJournalIndex);
        Assert.Equal(10, Progress.currentMenuIndex);
        Assert.True(Journal("Third Page").gameObject.activeSelf);
        Assert.False(Journal("First Page").gameObject.activeSelf);
    }

    [Fact]
    public void EnteringATrialKeepsTheInventory()
    {
        // The second instance must still hold key1, which was added to the first; Remove then
        // takes it out.
        ScriptableObject.CreateInstance("LostKnightInventory");
        LostKnightInventory.Instance.Add("key1");
        ScriptableObject.CreateInstance("LostKnightInventory");
        Assert.True(LostKnightInventory.Instance.Has("key1"));
        LostKnightInventory.Instance.Remove("key1");
        Assert.False(LostKnightInventory.Instance.Has("key1"));
    }

    [Fact]
    public void P3_ACorruptOrTruncatedSaveIsReportedAndTheMenuStartsFresh()
    {
        // Saves a real file with currency 120, then rewrites it as Base64 of only the first half
        // of its bytes, which is still valid Base64 but cut short.
        new GlobalLevelList();
        Progress.currency = 120;
        Progress.SaveGame();
        string file = Path.Combine(DataPath, "saveGame.dat");
        byte[] data = Convert.FromBase64String(File.ReadAllText(file));
        File.WriteAllText(file, Convert.ToBase64String(data, 0, data.Length / 2));
        // Loading the cut file must log that it is not a valid save, report no successful load and
        // fall back to currency 0.
        Assert.Contains("not a valid save", Logged(() => new GlobalLevelList()));
        Assert.False(Progress.SuccessfulLoad);
        Assert.Equal(0, Progress.currency);

        // This text is not Base64 at all, and clearing the instance makes the menu load it; the
        // menu then builds its full default list of Scenes.TrialNames.Length levels.
        File.WriteAllText(file, "not a save!");
        GlobalLevelList.Instance = null;
        Assert.Contains("not a valid save", Logged(() => Menu()));
        Assert.Equal(Scenes.TrialNames.Length, Progress.LevelList.Count);
    }
}
