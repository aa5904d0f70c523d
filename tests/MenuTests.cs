/*
 * Drives the menu scene's panels the way a player would. Each fact seeds progress in
 * GlobalLevelList, opens a panel by invoking its button, clicks elements through their
 * IPointerClickHandler, then checks progress, panel texts and what was saved. Building a fresh
 * GlobalLevelList shows a value was read back from the save. M3, M4 and M6 also place the player,
 * a zone or a trial scene to reach state outside the menu.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The menus (jobs M1-M6): skill tree, boosts, shop, lore, settings and key bindings, in the menu scene.
public class MenuTests : TestScene
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every fact starts from the 3DMenu scene,
    /// loaded and given one frame to start.
    /// </summary>
    public MenuTests()
    {
        Scenes.Register();
        SceneManager.LoadScene("3DMenu");
        EngineLoop.Step();
    }

    static GlobalLevelList Progress => GlobalLevelList.Instance;
    static GUIManager Gui => GUIManager.Instance;

    /// <summary>
    /// The true argument includes inactive children, and Single requires exactly one component with
    /// that name, throwing on none or on several.
    /// </summary>
    static T In<T>(GameObject panel, string name) where T : Component =>
        panel.GetComponentsInChildren<T>(true).Single(c => c.name == name);

    /// What the event system does when the pointer clicks the object.
    static void Click(Component target, PointerEventData.InputButton button = PointerEventData.InputButton.Left) =>
        ((IPointerClickHandler)target).OnPointerClick(new PointerEventData(EventSystem.current) { button = button });

    static void ClickButton(string name)
    {
        // GameObject.Find only sees active objects, so the button must be showing. The frame
        // afterwards lets the panels refresh.
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
    }

    [Fact]
    public void M1_APointIsBoughtWithItsSigilAndRefunded()
    {
        // One red sigil pays for exactly one mace point.
        Progress.Sigils[SigilType.Red] = 1;
        ClickButton("SkillsButton");
        var mace = In<SkillPointManager>(Gui.SkillOverlay, "mace");
        Click(mace);
        Click(mace); // too few sigils for a second point
        Assert.Equal(1, Progress.skills["mace"]);
        Assert.Equal(0, Progress.Sigils[SigilType.Red]);
        EngineLoop.Step();
        Text points = In<Text>(mace.gameObject, "Points");
        // The counter shows points over the cap of 10 and is drawn in red.
        Assert.Equal("1/10", points.text);
        Assert.Equal(Color.red, points.color);
        Assert.Equal("0", In<Text>(Gui.SkillOverlay, "SigilsRed").text);

        // A right click refunds the point and returns its sigil.
        Click(mace, PointerEventData.InputButton.Right);
        Assert.Equal(0, Progress.skills["mace"]);
        Assert.Equal(1, Progress.Sigils[SigilType.Red]);
        new GlobalLevelList(); // the refund is in the save
        Assert.Equal(1, Progress.Sigils[SigilType.Red]);
        Assert.Equal(0, Progress.skills["mace"]);
    }

    [Fact]
    public void M1_APointAtItsCapIsNotBoughtButIsRefundedInTheMenu()
    {
        Progress.Sigils[SigilType.Blue] = 5;
        // Armor is already at the cap of 10, so the left click buys nothing while the right click
        // still refunds: points go from 10 to 9 and sigils from 5 to 6.
        Progress.skills["armor"] = 10;
        ClickButton("SkillsButton");
        var armor = In<SkillPointManager>(Gui.SkillOverlay, "armor");
        Click(armor);
        Assert.Equal(10, Progress.skills["armor"]);
        Assert.Equal(5, Progress.Sigils[SigilType.Blue]);
        Click(armor, PointerEventData.InputButton.Right);
        Assert.Equal(9, Progress.skills["armor"]);
        Assert.Equal(6, Progress.Sigils[SigilType.Blue]);
    }

    [Fact]
    public void M1_FourPointsInAPairUnlockItsAbility()
    {
        // With four red sigils the SkillsButton spinner is on; once all four are spent it is off.
        Progress.Sigils[SigilType.Red] = 4;
        EngineLoop.Step();
        Assert.True(GameObject.Find("SkillsButton").transform.Find("Spinner").gameObject.activeSelf);
        ClickButton("SkillsButton");
        var mace = In<SkillPointManager>(Gui.SkillOverlay, "mace");
        var maceStun = In<SkillPointManager>(Gui.SkillOverlay, "maceStun");
        var smite = In<SkillAbilityManager>(Gui.SkillOverlay, "smite");
        // Three mace points plus one maceStun point make four, which unlocks AbilityUnlocked[3]
        // and switches smite to its active and Points4 sprites.
        for (int i = 0; i < 3; i++) Click(mace);
        Click(maceStun);
        EngineLoop.Step();
        Assert.True(Progress.AbilityUnlocked[3]);
        Assert.Same(smite.ActiveAbility, smite.InactiveAbility.sprite);
        Assert.Same(smite.Points4, smite.ImgSigilCost.sprite);
        Assert.False(GameObject.Find("SkillsButton").transform.Find("Spinner").gameObject.activeSelf);

        // Refunding one point drops the pair to three, locking the ability again and showing
        // Points3.
        Click(maceStun, PointerEventData.InputButton.Right);
        EngineLoop.Step();
        Assert.False(Progress.AbilityUnlocked[3]);
        Assert.Same(smite.Points3, smite.ImgSigilCost.sprite);
    }

    [Fact]
    public void M2_ABoostCostsTwoSigilsAndGoldAndRaisesStamina()
    {
        // An inactive Player object carries the stamina weapon whose MaxStamina the boost raises.
        var hand = new GameObject("Player");
        hand.SetActive(false);
        var weapon = hand.AddComponent<CharacterHandleStaminaWeapon>();
        weapon.MaxStamina = 100;
        Progress.Sigils[SigilType.White] = 3;
        Progress.currency = 250;
        ClickButton("ShopButton");
        var boost = In<BoostManager>(Gui.ShopOverlay, "BoostWhite");
        Click(boost);
        Click(boost); // one sigil and 50 gold left: too few
        // The one boost took two sigils (3 to 1) and 200 gold (250 to 50), and raised MaxStamina
        // by 5, from 100 to 105.
        Assert.Equal(1, Progress.Boosts[SigilType.White]);
        Assert.Equal(1, Progress.Sigils[SigilType.White]);
        Assert.Equal(50, Progress.currency);
        Assert.Equal(105, weapon.MaxStamina);
        EngineLoop.Step();
        Assert.Equal("1/10", In<Text>(boost.gameObject, "Points").text);
    }

    [Fact]
    public void M3_OpeningTheShopCommitsTheTrialsGoldAndShards()
    {
        Progress.currency = 500;
        // 300 of the 500 gold and all four red shards are marked unsaved. Opening the shop clears
        // the unsaved counts and keeps the totals, which a fresh GlobalLevelList reads back.
        Progress.unsavedCurrency = 300;
        Progress.Shards[SigilType.Red] = Progress.UnsavedShards[SigilType.Red] = 4;
        Player();
        Zone<Shop>(0f);
        EngineLoop.Step();
        Assert.False(Gui.ShopOverlay.activeSelf); // entering only shows the prompt
        Press(KeyCode.E);
        Assert.True(Gui.ShopOverlay.activeSelf);
        Assert.Equal(0, Progress.unsavedCurrency);
        Assert.Equal(0, Progress.UnsavedShards[SigilType.Red]);
        EngineLoop.Step();
        Assert.Equal("500", In<Text>(Gui.ShopOverlay, "Gold").text);
        new GlobalLevelList();
        Assert.Equal(500, Progress.currency);
        Assert.Equal(4, Progress.Shards[SigilType.Red]);
    }

    [Fact]
    public void M4_FoundPagesLightTheLoreIconAndAreReadInOrder()
    {
        ClickButton("LoreIcon"); // no page yet: nothing opens
        Assert.False(Gui.LorePanelBig.activeSelf);
        Assert.False(Gui.LIH.GetComponent<Image>().enabled);

        // The inventory and a CollectedUpdateManager are created before two pages are placed at
        // the player's spot, each given two frames.
        ScriptableObject.CreateInstance("LostKnightInventory");
        new GameObject("Collected").AddComponent<CollectedUpdateManager>();
        Player();
        foreach (string page in new[] { "First page", "Second page" })
        {
            LoreText lore = Zone<LoreText>(0f);
            lore.LText = page;
            lore.LID = page;
            EngineLoop.Step();
            EngineLoop.Step();
        }
        // Unread pages switch the lore icon to its highlight sprite. Opening the panel shows the
        // latest page as 2/2 and returns the icon to its normal sprite.
        Assert.Same(Gui.LIH.highlight, Gui.LIH.GetComponent<Image>().sprite);
        Assert.True(Gui.LIH.GetComponent<Image>().enabled);

        ClickButton("LoreIcon");
        Text text = In<Text>(Gui.LorePanelBig, "Text"), counter = In<Text>(Gui.LorePanelBig, "PageCounter");
        Assert.Equal("Second page", text.text);
        Assert.Equal("2/2", counter.text);
        Assert.Same(Gui.LIH.normal, Gui.LIH.GetComponent<Image>().sprite);
        ClickButton("Next"); // already the last page
        Assert.Equal("Second page", text.text);
        ClickButton("Previous");
        Assert.Equal("First page", text.text);
        Assert.Equal("1/2", counter.text);
    }

    [Fact]
    public void M5_SettingsReachTheVolumesTheProfileAndTheScreen()
    {
        var music = new GameObject("Music").AddComponent<AudioSource>();
        SoundManager.Instance.PlayBackgroundMusic(music);
        ClickButton("SettingsButton");
        var settings = Gui.SettingsPanel.GetComponent<SettingsManager>();
        PostProcessingProfile profile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        // Setting a slider or toggle value fires its listeners, so the changes reach the music
        // source, the SFX volume and the post-processing profile. Antialiasing stays on.
        settings.MusicSlider.value = 0.5f;
        settings.SoundSlider.value = 0.25f;
        settings.Bloom.isOn = false;
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(0.25f, SoundManager.Instance.SfxVolume);
        Assert.False(profile.bloom.enabled);
        Assert.True(profile.antialiasing.enabled);

        var labels = settings.Resolutions.options.Select(o => o.text).ToList();
        Assert.DoesNotContain("1024x768(60Hz)", labels); // narrower than 1280
        Assert.Equal("1920x1080(60Hz)", settings.Resolutions.captionText.text);
        // Selecting 1280x720 by its label's index applies it to the screen. The last line restores
        // 1920x1080 full screen.
        settings.Resolutions.value = labels.IndexOf("1280x720(60Hz)");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(720, Screen.currentResolution.height);
        Screen.SetResolution(1920, 1080, true);
    }

    [Fact]
    public void M6_AKeyIsReboundWithItsConflictClearedAndSurvivesSaveAndLoad()
    {
        ClickButton("SettingsButton");
        ClickButton("KeybindingsButton");
        GameObject panel = Gui.KeybindingsPanel;
        var jump = In<KeybindingField>(panel, "Jump");
        // A clicked field waits for a key. Pressing LeftShift, which was Dash's key, binds it to
        // Jump and clears Dash to None.
        Click(jump);
        Press(KeyCode.LeftShift); // the Dash key
        Click(jump);
        Press(KeyCode.Mouse0); // a click while waiting binds nothing
        Assert.Equal(KeyCode.LeftShift, InputManager.Instance.GetButtonKeyCode("Jump"));
        Assert.Equal(KeyCode.None, InputManager.Instance.GetButtonKeyCode("Dash"));
        Assert.Equal("LeftShift", In<InputField>(panel, "Jump").text);
        Assert.Equal("None", In<InputField>(panel, "Dash").text);
        // Save closes the key-bindings panel and returns to the settings panel.
        ClickButton("Save");
        Assert.True(Gui.SettingsPanel.activeSelf);
        Assert.False(panel.activeSelf);

        // Clearing both singletons and reloading the menu shows that the bindings come back from
        // storage.
        GlobalLevelList.Instance = null;
        LostKnightInventory.Instance = null;
        SceneManager.LoadScene("3DMenu");
        EngineLoop.Step();
        Assert.Equal(KeyCode.LeftShift, InputManager.Instance.GetButtonKeyCode("Jump"));
        Assert.Equal(KeyCode.None, InputManager.Instance.GetButtonKeyCode("Dash"));

        ClickButton("SettingsButton");
        ClickButton("KeybindingsButton");
        // Reset restores the defaults: Jump goes back to Space and Dash to LeftShift.
        ClickButton("Reset");
        Assert.Equal(KeyCode.Space, InputManager.Instance.GetButtonKeyCode("Jump"));
        Assert.Equal("Space", In<InputField>(Gui.KeybindingsPanel, "Jump").text);
        Assert.Equal("LeftShift", In<InputField>(Gui.KeybindingsPanel, "Dash").text);

        SceneManager.LoadScene(Scenes.TrialNames[0]); // the first save left an inventory that a trial can use
        EngineLoop.Step();
        // The trial's player starts with 100 health.
        Assert.Equal(100, LevelManager.Instance.Players[0].GetComponent<Health>().CurrentHealth);
    }
}
