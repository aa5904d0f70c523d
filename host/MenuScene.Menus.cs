// The menu scene's menus: skill tree, shop with boosts, lore reader, settings and key bindings, held by the GUIManager.
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The two skills and the ability of each sigil colour, in SigilType order (Red, Blue, Yellow, White).</summary>
    static readonly string[][] SkillPairs =
    {
        new[] { "mace", "maceStun" }, new[] { "armor", "shield" }, new[] { "conviction", "abilities" }, new[] { "roll", "stamina" },
    };
    /// <summary>
    /// Indexed by sigil colour like SkillPairs, so "smite" goes with Red (0) and "inspiring" with
    /// White (3); each name also forms sprite names with "Inactive" and "Active" added.
    /// </summary>
    static readonly string[] AbilityNames = { "smite", "slam", "heal", "inspiring" };

    /// <summary>The buttons that have a key-binding field: primary and alternate, or only the alternate.</summary>
    static readonly string[] BoundButtons = { "Jump", "Dash", "Ability1", "Ability2", "Ability3", "Ability4", "Ability5", "UseButton" };
    /// <summary>
    /// Each of these gets a single field, the alternate one, so the panel ends with 8 × 2 + 2 = 18
    /// key fields.
    /// </summary>
    static readonly string[] AltOnlyButtons = { "Shoot", "Block" };

    static partial void AddMenuPanels(GameObject canvas)
    {
        // Both builders below take gui.gameObject as their canvas, so the GUIManager must be on
        // the canvas before either runs.
        GUIManager gui = canvas.AddComponent<GUIManager>();
        AddMenuOverlays(gui);
        AddSettingsPanels(gui);
    }

    /// <summary>What a trial's HUD shares with the menu: the tooltip, the skill tree, the shop with the boosts and the lore reader, each with its open button.</summary>
    public static void AddMenuOverlays(GUIManager gui)
    {
        GameObject canvas = gui.gameObject;
        gui.TooltipBox = Child(canvas, "TooltipBox");
        gui.tTooltip = Label(gui.TooltipBox, "Tooltip");
        // One tooltip box, one cost child and one cost Image are shared by every skill node,
        // ability icon and boost built below.
        GameObject cost = Child(gui.TooltipBox, "Cost");
        Image costImage = cost.AddComponent<Image>();
        gui.TooltipBox.SetActive(false);
        // Kept in SigilType order, so sigils[c] is the sprite of colour (SigilType)c.
        Sprite[] sigils = { Art("RedSigil"), Art("BlueSigil"), Art("YellowSigil"), Art("WhiteSigil") };

        // Skill tree: one node per skill (a point costs one sigil of its colour), one ability icon per colour.
        gui.SkillOverlay = Panel(canvas, "SkillOverlay");
        // c runs over the four colours; casting c to SigilType relies on Red = 0 through White =
        // 3.
        for (int c = 0; c < 4; c++)
        {
            foreach (string skill in SkillPairs[c])
            {
                GameObject node = Child(gui.SkillOverlay, skill);
                node.AddComponent<Image>();
                SkillPointManager spm = node.AddComponent<SkillPointManager>();
                spm.skill = skill;
                // A point costs one sigil of the node's colour, e.g. "maceStun" at c = 0 costs one
                // Red.
                spm.SkillCost = new List<SkillCost> { new SkillCost { type = (SigilType)c, amount = 1 } };
                spm.RedSigil = sigils[0]; spm.BlueSigil = sigils[1]; spm.YellowSigil = sigils[2]; spm.WhiteSigil = sigils[3];
                spm.ImgSigilCost = costImage; spm.CostGO = cost; spm.TooltipBox = gui.TooltipBox; spm.tooltip = gui.tTooltip;
                // The node is new, so Counter also gives it its own Indicator.
                Counter<SkillPointCounter>(node, "Points").skill = skill;
            }
            // For c = 2 this is the "heal" icon of type Yellow, with the sprites "healInactive"
            // and "healActive".
            GameObject icon = Child(gui.SkillOverlay, AbilityNames[c]);
            SkillAbilityManager ability = icon.AddComponent<SkillAbilityManager>();
            ability.skill = AbilityNames[c];
            ability.type = (SigilType)c;
            ability.InactiveAbility = icon.AddComponent<Image>();
            ability.InactiveAbility.sprite = Art(AbilityNames[c] + "Inactive");
            ability.ActiveAbility = Art(AbilityNames[c] + "Active");
            ability.ImgSigilCost = Child(icon, "Points").AddComponent<Image>();
            ability.Points0 = Art("Points0"); ability.Points1 = Art("Points1"); ability.Points2 = Art("Points2");
            ability.Points3 = Art("Points3"); ability.Points4 = Art("Points4");
            ability.CostGO = cost; ability.TooltipBox = gui.TooltipBox; ability.tooltip = gui.tTooltip;
        }
        // Eight counters, a sigil and a shard counter per colour, plus Deaths, all sit under this
        // one child. Only the first Counter call creates the shared Indicator.
        GameObject counters = Child(gui.SkillOverlay, "Counters");
        for (int c = 0; c < 4; c++)
        {
            // The enum's name is part of the object name, e.g. "SigilsRed" or "ShardsWhite".
            SkillPointCounter sigil = Counter<SkillPointCounter>(counters, "Sigils" + (SigilType)c);
            sigil.SigilCounter = true;
            sigil.type = (SigilType)c;
            SkillPointCounter shard = Counter<SkillPointCounter>(counters, "Shards" + (SigilType)c);
            shard.ShardCounter = true;
            shard.type = (SigilType)c;
        }
        Counter<SkillPointCounter>(counters, "Deaths").DeathCounter = true;
        // The lambda flips the overlay on each click. The shop and lore panels are toggled by
        // GUIManager methods instead.
        GameObject skillsButton = MenuButton(canvas, "SkillsButton", () => gui.SkillOverlay.SetActive(!gui.SkillOverlay.activeSelf));
        skillsButton.AddComponent<Image>();
        SkillPointsHighlight highlight = skillsButton.AddComponent<SkillPointsHighlight>();
        highlight.normal = Art("SkillsIcon");
        highlight.highlight = Art("SkillsIconHighlight");
        highlight.spinner = Child(skillsButton, "Spinner");

        // Shop: opening it commits the gold and shards; it sells boosts for two sigils and gold.
        gui.ShopOverlay = Panel(canvas, "ShopOverlay");
        gui.ShopOverlay.AddComponent<ShopManager>();
        for (int c = 0; c < 4; c++)
        {
            // Named after the colour, e.g. "BoostBlue". Its BoostCounter gets the same colour as
            // boostType.
            GameObject node = Child(gui.ShopOverlay, "Boost" + (SigilType)c);
            node.AddComponent<Image>();
            BoostManager boost = node.AddComponent<BoostManager>();
            boost.boostType = (SigilType)c;
            boost.RedSigil = sigils[0]; boost.BlueSigil = sigils[1]; boost.YellowSigil = sigils[2]; boost.WhiteSigil = sigils[3];
            boost.ImgSigilCost = costImage; boost.CostGO = cost; boost.TooltipBox = gui.TooltipBox; boost.tooltip = gui.tTooltip;
            Counter<BoostCounter>(node, "Points").type = (SigilType)c;
        }
        // Counter searches all descendants, and the boost nodes above already hold Indicators. So
        // Gold finds one of those and adds none of its own.
        Counter<SkillPointCounter>(gui.ShopOverlay, "Gold").GoldCounter = true;
        MenuButton(canvas, "ShopButton", gui.ToggleShop);

        // Lore: the icon lights up when a page is found and opens the reader.
        GameObject loreIcon = Child(canvas, "LoreIcon");
        loreIcon.AddComponent<Image>();
        // Kept on the GUIManager as LIH. The icon's button below calls its OnClick.
        gui.LIH = loreIcon.AddComponent<LoreIconHighlight>();
        gui.LIH.normal = Art("LoreIcon");
        gui.LIH.highlight = Art("LoreIconHighlight");
        loreIcon.AddComponent<Button>().onClick.AddListener(gui.LIH.OnClick);
        gui.LorePanelBig = Panel(canvas, "LorePanelBig");
        LorePanelManager lore = gui.LorePanelBig.AddComponent<LorePanelManager>();
        lore.text = Label(gui.LorePanelBig, "Text");
        lore.pageCounter = Label(gui.LorePanelBig, "PageCounter");
        MenuButton(gui.LorePanelBig, "Next", lore.NextLorePage);
        MenuButton(gui.LorePanelBig, "Previous", lore.PrevLorePage);
        MenuButton(gui.LorePanelBig, "Close", gui.ToggleLorePanelBig);

    }

    /// <summary>
    /// Also creates the camera tagged MainCamera, which carries the post-processing profile that
    /// the graphics toggles control.
    /// </summary>
    static void AddSettingsPanels(GUIManager gui)
    {
        GameObject canvas = gui.gameObject;
        // Settings: volumes, the main camera's post-processing profile, resolutions.
        PostProcessingProfile profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        // All three effects start enabled, which matches GraphicsToggle starting each toggle on.
        profile.antialiasing.enabled = profile.bloom.enabled = profile.ambientOcclusion.enabled = true;
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessingBehaviour>().profile = profile;
        gui.SettingsPanel = Panel(canvas, "SettingsPanel");
        SettingsManager settings = gui.SettingsPanel.AddComponent<SettingsManager>();
        settings.SoundSlider = Child(gui.SettingsPanel, "SoundSlider").AddComponent<Slider>();
        // The slider's new value is dropped; SoundValueChanged is called with no argument, and the
        // music slider is wired the same way.
        settings.SoundSlider.onValueChanged.AddListener(v => settings.SoundValueChanged());
        settings.MusicSlider = Child(gui.SettingsPanel, "MusicSlider").AddComponent<Slider>();
        settings.MusicSlider.onValueChanged.AddListener(v => settings.MusicValueChanged());
        settings.AntiAliasing = GraphicsToggle(settings, "AntiAliasing");
        settings.Bloom = GraphicsToggle(settings, "Bloom");
        settings.Occlusion = GraphicsToggle(settings, "Occlusion");
        settings.Resolutions = Child(gui.SettingsPanel, "Resolutions").AddComponent<Dropdown>();
        settings.Resolutions.captionText = Label(settings.Resolutions.gameObject, "Caption");
        MenuButton(canvas, "SettingsButton", () => gui.SettingsPanel.SetActive(true));
        MenuButton(gui.SettingsPanel, "Close", () => gui.SettingsPanel.SetActive(false));
        // gui.KeybindingsPanel is read only when the button is clicked, so it is fine that it is
        // assigned further down.
        MenuButton(gui.SettingsPanel, "KeybindingsButton", () => { gui.SettingsPanel.SetActive(false); gui.KeybindingsPanel.SetActive(true); });

        // Key bindings: a field per bound key; Save goes back to the settings.
        gui.KeybindingsPanel = Panel(canvas, "KeybindingsPanel");
        KeybindingManager bindings = gui.KeybindingsPanel.AddComponent<KeybindingManager>();
        foreach (string button in BoundButtons)
        {
            // The primary field is named after the button and the alternate one gets "Alt" added,
            // e.g. "Jump" and "JumpAlt".
            KeyField(bindings, button, false);
            KeyField(bindings, button, true);
        }
        // "Shoot" and "Block" get only "ShootAlt" and "BlockAlt".
        foreach (string button in AltOnlyButtons) KeyField(bindings, button, true);
        MenuButton(gui.KeybindingsPanel, "Save", bindings.SaveKeyBindings);
        MenuButton(gui.KeybindingsPanel, "Reset", bindings.ResetToDefault);
    }

    /// <summary>A closed panel: its scripts wake when it is opened.</summary>
    static GameObject Panel(GameObject canvas, string name)
    {
        // Panels are deactivated right after creation, so everything added to them later starts
        // inactive too.
        GameObject panel = Child(canvas, name);
        panel.SetActive(false);
        return panel;
    }

    static Sprite Art(string name)
    {
        // Each call makes a new blank 64×64 texture carrying the given name, uses the whole
        // texture as the sprite and sets a centred pivot. Two calls with one name give two
        // separate sprites.
        return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A counter text beside its parent's indicator (the CanvasGroup it lights when a point can be bought).</summary>
    static T Counter<T>(GameObject parent, string name) where T : Component
    {
        // includeInactive is true because the parents usually sit under panels that start
        // inactive. Without it an existing Indicator would be missed and a second one added.
        if (parent.GetComponentInChildren<CanvasGroup>(true) == null) Child(parent, "Indicator").AddComponent<CanvasGroup>();
        // The counter component goes on the label's own object, not on the parent.
        return Label(parent, name).gameObject.AddComponent<T>();
    }

    /// <summary>A toggle starting as the profile is, which writes the profile when changed.</summary>
    static Toggle GraphicsToggle(SettingsManager settings, string name)
    {
        Toggle toggle = Child(settings.gameObject, name).AddComponent<Toggle>();
        // isOn is set before the listener is added, so this initial value does not call
        // UpdateGraphicsSettings.
        toggle.isOn = true;
        toggle.onValueChanged.AddListener(on => settings.UpdateGraphicsSettings());
        return toggle;
    }

    static void KeyField(KeybindingManager manager, string button, bool alt)
    {
        GameObject field = Child(manager.gameObject, button + (alt ? "Alt" : ""));
        field.AddComponent<Image>();
        field.AddComponent<InputField>();
        // Links the field back to its manager and records which button it binds and whether it is
        // the alternate key.
        KeybindingField binding = field.AddComponent<KeybindingField>();
        binding.Manager = manager;
        binding.Key = button;
        binding.AltKeyCode = alt;
    }
}
