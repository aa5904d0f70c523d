using System;
using System.IO;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test class: a fresh engine and a fresh persistent data folder per test.</summary>
public abstract class TestScene : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected TestScene()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        EngineLoop.Reset();
        // The game's own statics outlive a scene, as they outlive a scene load in the game.
        GlobalLevelList.Instance = null;
        LostKnightInventory.Instance = null;
        if (SteamStatsAndAchievements.Instance != null)
            MMEventManager.RemoveListener<MMAchievementUnlockedEvent>(SteamStatsAndAchievements.Instance);
        SteamStatsAndAchievements.Instance = null;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    /// <summary>A key pressed for one frame, then released.</summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
    }

    /// <summary>A key pressed for one frame, then one more frame.</summary>
    protected static void Tap(KeyCode key)
    {
        Press(key);
        EngineLoop.Step();
    }

    /// <summary>The host's trial base loaded as the scene of the given name, stepped once with the player's
    /// animation events off (the test sends them); returns the player.</summary>
    protected static GameObject TrialBase(string scene)
    {
        EngineLoop.Scenes[scene] = () => Scenes.BuildTrialBase();
        SceneManager.LoadScene(scene);
        GameObject player = GameObject.Find("Player");
        UnityEngine.Object.Destroy(player.GetComponent<PlayerAnimationEvents>());
        EngineLoop.Step();
        return player;
    }

    /// <summary>The HUD's amulet, inactive: an AmuletManager over a fading piece per gem, each named after its gem.</summary>
    protected static GameObject Amulet(params Gemstone[] gems)
    {
        var amulet = new GameObject("AmuletHud");
        amulet.SetActive(false);
        amulet.AddComponent<AmuletManager>();
        foreach (Gemstone g in gems)
        {
            GameObject piece = Scenes.Child(amulet, g.ToString());
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<GemstoneFadein>().gem = g;
        }
        return amulet;
    }

    /// <summary>A plain player character at x: a trigger-touching collider, health and the use-button ability.</summary>
    protected static GameObject Player(float x = 0f)
    {
        var player = new GameObject("Player");
        player.SetActive(false);
        player.transform.position = new Vector3(x, 0f, 0f);
        player.AddComponent<Character>().CharacterType = Character.CharacterTypes.Player;
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Health>();
        player.AddComponent<CharacterButtonActivation>();
        player.SetActive(true);
        return player;
    }

    /// <summary>A fresh progress and inventory, then the host's trial scene (with its level objects when a
    /// scene name is given, else only the trial's base); returns the player at x = 0.</summary>
    protected static Character Trial(string scene = null)
    {
        ScriptableObject.CreateInstance<LostKnightInventory>();
        new GlobalLevelList();
        if (scene == null) Scenes.BuildTrialBase();
        else { Scenes.Register(); SceneManager.LoadScene(scene); }
        EngineLoop.Step();
        return LevelManager.Instance.Players[0];
    }

    protected static void Goto(Character player, float x)
    {
        player.transform.position = new Vector3(x, 0f, 0f);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    /// <summary>An object at (x, y) with a trigger box of the given size standing on its foot, holding T.</summary>
    protected static T Zone<T>(float x, float y = 0f, float w = 1f, float h = 2f) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h); box.offset = new Vector2(0f, h / 2f); box.isTrigger = true;
        return go.AddComponent<T>();
    }
}
