// The menu scene ("3DMenu"): the progress and the trial menu, the journal, the loading screen and Steam.
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The trials in play order; each is also the name of its scene. The last one is the final trial.</summary>
    public static readonly string[] TrialNames =
    {
        "The Sunken Chapel", "Ashen Road", "The Hollow Mine", "Frostwatch Keep", "The Drowned Library",
        "Emberfall Caverns", "The Silent Marsh", "Thornwood Gate", "The Broken Spire", "Hall of Echoes",
        "The Crossing of Stars",
    };

    /// <summary>
    /// Indexed in step with TrialNames by BuildMenu (entry i goes with trial i), so it needs at
    /// least as many entries as TrialNames or that loop throws. Both hold eleven.
    /// </summary>
    static readonly string[] TrialDescriptions =
    {
        "A flooded chapel where the first trial begins.",
        "A burnt road guarded by goblins.",
        "Old mine tunnels full of spiders.",
        "A frozen keep on the northern cliffs.",
        "A library lost under the lake.",
        "Caverns of fire and falling rock.",
        "A quiet marsh where the slimes gather.",
        "The thorny gate of the old forest.",
        "A tower split by lightning.",
        "Halls where every step answers back.",
        "The final trial under the open sky.",
    };

    /// <summary>The journal pages, by the names that the pages picked up in trials carry.</summary>
    public static readonly string[] JournalPageNames =
    {
        "First Page", "Second Page", "Third Page", "Fourth Page", "Fifth Page", "Sixth Page",
    };

    /// <summary>
    /// Copied into a new list for the loading screen's RandomTipChooser, so that chooser gets its
    /// own list and not this array.
    /// </summary>
    static readonly string[] LoadingTips =
    {
        "Blocking costs stamina.",
        "Ten shards of one colour make a sigil.",
        "Spend sigils in the skill tree between trials.",
    };

    /// <summary>Implemented in host/MenuScene.Menus.cs: the skill, shop, settings and key-binding panels.</summary>
    static partial void AddMenuPanels(GameObject canvas);

    /// <summary>
    /// Builds the menu scene: Steam and level managers, then one canvas holding the loading screen,
    /// the trial and journal pages, and the page-turn and category buttons. The remaining panels
    /// from AddMenuPanels are added last onto the same canvas.
    /// </summary>
    public static void BuildMenu()
    {
        new GameObject("SteamManager").AddComponent<SteamManager>();
        new GameObject("SteamEntryPoint").AddComponent<AzuranSteamEntryPoint>();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        // The knight's inventory, so that a save made in the menu before any trial holds an empty one.
        ScriptableObject.CreateInstance<LostKnightInventory>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        GameObject loading = Child(canvas, "LoadingScreen");
        // The Image is added to the Picture child first, and the RandomImageChooser is put on that
        // same object. The loop below then fills its list with the three pictures Loading0,
        // Loading1 and Loading2.
        RandomImageChooser images = Child(loading, "Picture").AddComponent<Image>().gameObject.AddComponent<RandomImageChooser>();
        for (int i = 0; i < 3; i++)
            images.Images.Add(Art("Loading" + i));
        Label(loading, "Tip").gameObject.AddComponent<RandomTipChooser>().Tips = new List<string>(LoadingTips);

        GameObject trials = Child(canvas, "Trials");
        GameObject journal = Child(canvas, "Journal");
        GameObject menu = new GameObject("LevelMenu");
        // LevelMenu stays inactive while GlobalLevelListManager and its switcher and page-turner
        // are wired, and is activated afterwards. Unity holds back Awake and OnEnable of
        // components on an inactive object until it is activated, so they run with every field
        // already set.
        menu.SetActive(false);
        GlobalLevelListManager manager = menu.AddComponent<GlobalLevelListManager>();
        manager.SteamVersion = true;
        manager.TrialPages = new GameObject[TrialNames.Length];
        for (int i = 0; i < TrialNames.Length; i++)
        {
            // For i = 0 this pairs "The Sunken Chapel" with its flooded-chapel description and
            // builds TrialPage0 with TrialID 0. Index i is the same in InfoTrials, TrialPages and
            // the page's TrialID.
            manager.InfoTrials.Add(new TrialInfo { TrialName = TrialNames[i], TrialDescription = TrialDescriptions[i] });
            manager.TrialPages[i] = TrialPage(trials, i);
        }
        // The demo list is the first three trials, from "The Sunken Chapel" to "The Hollow Mine".
        manager.InfoTrialsDemo = manager.InfoTrials.GetRange(0, 3);
        foreach (string name in JournalPageNames) JournalPage(journal, name);

        manager.menuSwitcher = menu.AddComponent<MenuSwitchCategory>();
        manager.menuSwitcher.TrialsCategory = trials;
        manager.menuSwitcher.JournalCategory = journal;
        manager.menuTurnPage = menu.AddComponent<MenuTurnPage>();
        manager.menuTurnPage.menuSwitcher = manager.menuSwitcher;
        // Each button's onClick listener is a method of this menu's own MenuTurnPage or
        // MenuSwitchCategory, so the buttons act on this LevelMenu only.
        manager.menuTurnPage.NextButton = MenuButton(canvas, "NextPage", manager.menuTurnPage.NextPage);
        manager.menuTurnPage.PreviousButton = MenuButton(canvas, "PreviousPage", manager.menuTurnPage.PreviousPage);
        MenuButton(canvas, "SwitchCategory", manager.menuSwitcher.SwitchCategory);
        menu.SetActive(true);

        AddMenuPanels(canvas);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local transform as created.
    /// The child therefore sits at its parent's origin and does not keep its own world position.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    static GameObject MenuButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject button = Child(parent, name);
        // The button object is returned so that callers can hang children under it, as TrialPage
        // does with the Enter text.
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A trial page: name, description, lock overlay and the Enter button holding the Enter text.</summary>
    static GameObject TrialPage(GameObject parent, int trialID)
    {
        GameObject page = Child(parent, "TrialPage" + trialID);
        LevelBehaviour level = page.AddComponent<LevelBehaviour>();
        level.TrialID = trialID;
        level.TrialName = Label(page, "TrialName");
        level.TrialFlavor = Label(page, "TrialFlavor");
        level.LevelLocked = Child(page, "Locked");
        // The Enter text label is a child of the Enter button. A click calls StartTrial on this
        // page's own LevelBehaviour.
        level.EnterText = Label(MenuButton(page, "EnterButton", level.StartTrial), "EnterText");
        return page;
    }

    static void JournalPage(GameObject parent, string pageName)
    {
        GameObject page = Child(parent, "JournalPage " + pageName);
        page.tag = "JournalPage";
        JournalPageBehaviour behaviour = page.AddComponent<JournalPageBehaviour>();
        behaviour.pageName = pageName;
        behaviour.TrialName = Label(page, "Title");
        // Only the title gets text here, the page's name. The body text and the picture are left
        // empty.
        behaviour.TrialName.text = pageName;
        behaviour.TrialFlavor = Label(page, "Text");
        behaviour.img = Child(page, "Picture").AddComponent<Image>();
    }
}
