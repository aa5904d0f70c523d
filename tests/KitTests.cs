/*
 * Drives the character editor kit and several bundled sample scripts through their public click
 * handlers and frame steps. BuildEditor and BuildPopup assemble the managers and the save/load
 * popup from bare GameObjects, and Set writes private fields through reflection where the scripts
 * expose none. The save tests work through the names that SaveManager stores, so a save must
 * happen before its row can be listed and loaded. The texture asserts compare names that Part
 * gives each texture from its type and index.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CharacterEditor;
using commanastationwww.multistorydungeons;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KitTests : TestScene
{
    /// <summary>
    /// Writes a non-public instance field by name. GetField returns null for an unknown name, so a
    /// misspelled field fails with a NullReferenceException.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

    /// <summary>
    /// Builds n textures of 2x2, each named after its type and index; Part(Skin, 3) gives "Skin 0",
    /// "Skin 1" and "Skin 2".
    /// </summary>
    static PartOptions<TextureType, Texture2D> Part(TextureType t, int n) => new PartOptions<TextureType, Texture2D>
    { type = t, items = Enumerable.Range(0, n).Select(i => new Texture2D(2, 2) { name = t + " " + i }).ToArray() };

    // The kit's managers with three skins and two hair textures.
    static TextureManager BuildEditor(LoaderManager.LoaderType type = LoaderManager.LoaderType.Game)
    {
        var go = new GameObject("Editor");
        // The loader type defaults to Game; one test passes Editor.
        go.AddComponent<LoaderManager>().Type = type;
        go.AddComponent<SaveManager>();
        go.AddComponent<MeshManager>();
        var tex = go.AddComponent<TextureManager>();
        tex.Parts.Add(Part(TextureType.Skin, 3));
        tex.Parts.Add(Part(TextureType.Hair, 2));
        return tex;
    }

    /// <summary>
    /// Adds T on a child of parent named after the type, so Child&lt;SaveBtn&gt; sits on a child
    /// called SaveBtn.
    /// </summary>
    static T Child<T>(GameObject parent) where T : Component => Scenes.Child(parent, typeof(T).Name).AddComponent<T>();

    static T Button<T>(TextureType[] types, params TextureType[] clear) where T : ChangeSkinMeshBtn
    {
        var b = new GameObject(typeof(T).Name).AddComponent<T>();
        // types lists the texture types the button acts on, and clearTypes lists the types it
        // empties, as the stepping test shows for Hair.
        b.types = types;
        b.clearTypes = clear;
        return b;
    }

    // The save/load popup: a list of save rows, a name input, Save and Load buttons.
    static (GameObject popup, InputField input, SaveListView list) BuildPopup()
    {
        var popup = new GameObject("Popup");
        // The popup is built inactive, so the components added below do not wake until
        // popup.SetActive(true), after every reference is wired.
        popup.SetActive(false);
        popup.AddComponent<Popup>();
        var rowPrefab = new GameObject("Row");
        // SaveItem's private text field is pointed at the row's own Text.
        Set(rowPrefab.AddComponent<SaveItem>(), "text", rowPrefab.AddComponent<Text>());
        EngineLoop.Prefab(rowPrefab);
        var list = Child<SaveListView>(popup);
        list.ItemPrefab = rowPrefab.GetComponent<SaveItem>();
        // Rows go under the list's own transform, which the load test reads back with
        // Content.GetChild(0).
        list.Content = list.transform;
        var input = Child<InputField>(popup);
        input.gameObject.AddComponent<SaveNameInput>();
        Set(Child<SaveBtn>(popup), "input", input);
        Child<LoadBtn>(popup);
        popup.SetActive(true);
        return (popup, input, list);
    }

    [Fact]
    public void CharacterSavedUnderANameLoadsBackWithItsTextures()
    {
        var tex = BuildEditor();
        var next = Button<NextTextureBtn>(new[] { TextureType.Skin });
        var (popup, input, list) = BuildPopup();
        EngineLoop.Step();
        // One click steps Skin 0 to Skin 1, and this is the state saved under the name.
        next.OnPointerClick(null);
        // The padded name is stored trimmed, as "Hero".
        input.text = " Hero ";
        popup.GetComponentInChildren<SaveBtn>().OnPointerClick(null);
        Assert.False(popup.activeSelf);
        Assert.Equal(new[] { "Hero" }, SaveManager.SaveNames());

        // A second click moves on to Skin 2, so a later Skin 1 can only come from loading.
        next.OnPointerClick(null);
        popup.SetActive(true);
        // Reopening the popup and stepping a frame fills the list with the saved row before it is
        // clicked.
        EngineLoop.Step();
        list.Content.GetChild(0).GetComponent<SaveItem>().OnPointerClick(null);
        Assert.Equal("Hero", input.text);
        popup.GetComponentInChildren<LoadBtn>().OnPointerClick(null);
        Assert.Equal("Skin 1", tex.Current(TextureType.Skin).name);
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void BlankNameIsRefusedAndThePopupStaysOpen()
    {
        BuildEditor();
        var (popup, input, _) = BuildPopup();
        EngineLoop.Step();
        input.text = "   ";
        // Save and Load are both tried with a whitespace-only name; neither closes the popup or
        // stores anything.
        popup.GetComponentInChildren<SaveBtn>().OnPointerClick(null);
        popup.GetComponentInChildren<LoadBtn>().OnPointerClick(null);
        Assert.True(popup.activeSelf);
        Assert.Empty(SaveManager.SaveNames());
    }

    [Fact]
    public void TextureSteppedClearedAndReset()
    {
        var tex = BuildEditor();
        EngineLoop.Step();
        // Next on Skin, with Hair in clearTypes, turns Skin 0 into Skin 1 and empties Hair.
        Button<NextTextureBtn>(new[] { TextureType.Skin }, TextureType.Hair).OnPointerClick(null);
        Assert.Equal("Skin 1", tex.Current(TextureType.Skin).name);
        Assert.Null(tex.Current(TextureType.Hair));
        var prev = Button<PrevTextureBtn>(new[] { TextureType.Skin });
        // Two steps back from Skin 1 go to Skin 0 and then wrap round to Skin 2, the last of
        // three.
        prev.OnPointerClick(null);
        prev.OnPointerClick(null);
        Assert.Equal("Skin 2", tex.Current(TextureType.Skin).name);
        Button<ClearSkinMeshBtn>(new[] { TextureType.Skin }).OnPointerClick(null);
        Assert.Null(tex.Current(TextureType.Skin));
        // Unlike ClearSkinMeshBtn, which leaves null, ClearTextureBtn resets each type to its
        // first texture.
        Button<ClearTextureBtn>(new[] { TextureType.Skin, TextureType.Hair }).OnPointerClick(null);
        Assert.Equal("Skin 0", tex.Current(TextureType.Skin).name);
        Assert.Equal("Hair 0", tex.Current(TextureType.Hair).name);
    }

    [Fact]
    public void ShaderPickedFromTheDropdown()
    {
        var tex = BuildEditor();
        var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
        tex.Renderers = new Renderer[] { body };
        var unlit = new Material(Shader.Find("Unlit"));
        tex.Materials.Add(new ShaderMaterial { shader = TextureShaderType.Standard, material = new Material(Shader.Find("Standard")) });
        tex.Materials.Add(new ShaderMaterial { shader = TextureShaderType.Unlit, material = unlit });
        var dropdown = new GameObject("Shader").AddComponent<Dropdown>();
        dropdown.captionText = new GameObject("Caption").AddComponent<Text>();
        dropdown.gameObject.AddComponent<ShaderSelector>();
        EngineLoop.Step();
        // Before any choice is made, the caption shows Standard, the first material added.
        Assert.Equal("Standard", dropdown.captionText.text);
        // Value 1 selects the second material added, Unlit, and that material is applied to the
        // body renderer.
        dropdown.value = 1;
        EngineLoop.Step();
        Assert.Equal(TextureShaderType.Unlit, tex.Shader);
        Assert.Same(unlit, body.sharedMaterial);
    }

    [Fact]
    public void PopupToggledAndClosed()
    {
        BuildEditor();
        var popup = new GameObject("Popup").AddComponent<Popup>();
        var close = Child<ClosePopup>(popup.gameObject);
        // The toggle sits two levels down, at Bar/Row/TogglePopup; in Editor mode it is Bar that
        // gets hidden.
        var toggle = Child<TogglePopup>(Scenes.Child(new GameObject("Bar"), "Row"));
        Set(toggle, "popup", popup);
        EngineLoop.Step();
        // The popup starts active, so the first click hides it and the second shows it again.
        toggle.OnPointerClick(null);
        Assert.False(popup.gameObject.activeSelf);
        toggle.OnPointerClick(null);
        Assert.True(popup.gameObject.activeSelf);
        close.OnPointerClick(null);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void EditorModeHidesTheToggleAndSavesPrefabs()
    {
        BuildEditor(LoaderManager.LoaderType.Editor);
        var bar = new GameObject("Bar");
        Child<TogglePopup>(Scenes.Child(bar, "Row"));
        var prefabBtn = Child<SavePrefabBtn>(new GameObject("PrefabPanel"));
        EngineLoop.Step();
        // In Editor mode the whole Bar holding the toggle row is deactivated.
        Assert.False(bar.activeSelf);
        prefabBtn.OnPointerClick(null);
        // The first prefab save is written as "Character 1.json" inside SaveManager.PrefabFolder.
        Assert.True(File.Exists(Path.Combine(SaveManager.PrefabFolder, "Character 1.json")));
    }

    [Fact]
    public void BenchmarkSpawnsItsLabels()
    {
        // With the default SpawnType the benchmark makes TextMeshPro labels; five are asked for
        // and five are counted.
        new GameObject("Bench").AddComponent<Benchmark03>().NumberOfNPC = 5;
        EngineLoop.Step();
        var labels = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(5, labels.Length);
        Assert.All(labels, l => Assert.True(l.text == "@" && l.fontSize == 96 && l.alignment == TextAlignmentOptions.Center));

        var font = new Font { material = new Material() };
        var legacy = new GameObject("Legacy bench").AddComponent<Benchmark03>();
        // SpawnType 1 switches to legacy TextMesh objects, each rendered with the given font's
        // material.
        legacy.SpawnType = 1; legacy.NumberOfNPC = 2; legacy.TheFont = font;
        EngineLoop.Step();
        var meshes = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(2, meshes.Length);
        Assert.All(meshes, m => Assert.Same(font.material, m.GetComponent<Renderer>().sharedMaterial));
    }

    [Fact]
    public void DisableMeshHidesOnlyTheMesh()
    {
        var go = new GameObject("Wall");
        var mesh = go.AddComponent<MeshRenderer>();
        go.AddComponent<DisableMesh>();
        // One frame is enough for the renderer to be turned off while the GameObject stays active.
        EngineLoop.Step();
        Assert.False(mesh.enabled);
        Assert.True(go.activeInHierarchy);
    }

    [Fact]
    public void MusicPlayerNeverRepeatsTheLastLoop()
    {
        // Seeding makes the loop order repeatable from run to run.
        Random.InitState(3);
        var go = new GameObject("Music");
        var source = go.AddComponent<AudioSource>();
        go.AddComponent<audioFader>().fadeTime = 0.1f;
        var player = go.AddComponent<musicPlayer>();
        // Each clip is 22050 samples at 44100 Hz, which is 0.5 s long, so several loops can finish
        // within the 300 frames.
        player.tensionLoops = new[] { "a", "b", "c" }.Select(n => AudioClip.Create(n, 22050, 1, 44100, false)).ToArray();
        var played = new List<AudioClip>();
        for (int f = 0; f < 300; f++)
        {
            EngineLoop.Step();
            // A clip is recorded only when it differs from the last one recorded, so a single loop
            // held over many frames counts once.
            if (source.isPlaying && (played.Count == 0 || played[^1] != source.clip))
                played.Add(source.clip);
        }
        // At least four recorded changes show that the player moved through several loops.
        Assert.True(played.Count >= 4);
        for (int i = 1; i < played.Count; i++)
            Assert.NotSame(played[i - 1], played[i]);
    }
}
