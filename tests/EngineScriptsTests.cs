/*
 * Exercises engine-only game scripts by building each one on bare GameObjects, driving frames with
 * EngineLoop.Step for a single frame and EngineLoop.Run for spans of seconds, then asserting on
 * component state. Each test builds its own objects in the scene that TestScene provides. Random
 * picks are pinned with Random.InitState so that results repeat between runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs E1–E4: the scripts that need the engine alone.</summary>
public class EngineScriptsTests : TestScene
{
    /// <summary>
    /// Creates a fresh GameObject with the given name and returns the new component of type T on
    /// it, so each part of a test gets its own object.
    /// </summary>
    static T Add<T>(string name = "obj") where T : Component => new GameObject(name).AddComponent<T>();

    [Fact]
    public void LoadingScreenPicksAPictureAndATip()
    {
        // Seeding the random generator makes the image pick repeatable, although the assert only
        // requires the chosen sprite to be one of the two.
        Random.InitState(3);
        var image = Add<Image>("picture");
        var sprites = new List<Sprite> { new Sprite { name = "a" }, new Sprite { name = "b" } };
        image.gameObject.AddComponent<RandomImageChooser>().Images = sprites;
        var text = Add<Text>("tip");
        // With a single tip the random choice has only one outcome, so the exact text can be
        // asserted.
        text.gameObject.AddComponent<RandomTipChooser>().Tips = new List<string> { "Roll through arrows." };
        EngineLoop.Step();
        Assert.Contains(image.sprite, sprites);
        Assert.Equal("Roll through arrows.", text.text);
    }

    [Fact]
    public void UiHelpersDoTheirWork()
    {
        var scroll = Add<ScrollRect>("list");
        scroll.verticalNormalizedPosition = 0f;
        // The object is switched off, given ScrollRectResetter, and switched back on, so the reset
        // shows on reactivation by moving the list from the bottom (0) to the top (1).
        scroll.gameObject.SetActive(false);
        scroll.gameObject.AddComponent<ScrollRectResetter>();
        scroll.gameObject.SetActive(true);
        Assert.Equal(1f, scroll.verticalNormalizedPosition);

        var toggleSlider = Add<ToggleSlider>("postfx");
        // The toggle and slider fields are filled by hand before the first frame, so the script
        // finds them when it runs.
        toggleSlider._toggle = toggleSlider.gameObject.AddComponent<Toggle>();
        toggleSlider._slider = toggleSlider.gameObject.AddComponent<Slider>();
        toggleSlider._toggle.isOn = true;
        EngineLoop.Step();
        Assert.Equal(.45f, toggleSlider._slider.value);
        Assert.False(toggleSlider._slider.enabled);

        var canvas = Add<Canvas>("dropdown list");
        canvas.gameObject.AddComponent<DropdownWorkaround>();
        // The sorting layer is checked right after AddComponent, without stepping a frame.
        Assert.Equal("UI", canvas.sortingLayerName);

        Add<LinkLauncher>().OpenLink("https://example.org/store");
        Assert.Equal("https://example.org/store", Application.LastOpenedURL);

        var gif = Add<GifPlayer>("gif");
        gif.resourceName = "LoadingGif";
        gif.image = gif.gameObject.AddComponent<Image>();
        gif.framesPerSecond = 10f;
        // At 10 frames per second each frame lasts 0.1 s, so the first Step shows frame1.
        EngineLoop.Step();
        Assert.Equal("frame1", gif.image.sprite.name);
        // Another 0.25 s covers two whole frame lengths, which moves frame1 on to frame3.
        EngineLoop.Run(0.25f);
        Assert.Equal("frame3", gif.image.sprite.name);
    }

    [Fact]
    public void JournalPageOpensLargeAndCloses()
    {
        var page = new GameObject("page").AddComponent<RectTransform>();
        page.gameObject.AddComponent<Image>();
        var thumbnail = Add<Image>("thumbnail");
        thumbnail.sprite = new Sprite { name = "page art" };
        var maximizer = thumbnail.gameObject.AddComponent<JournalPageMaximizer>();
        maximizer.JournalPageToMaximize = page;
        EngineLoop.Step();
        page.gameObject.SetActive(false);
        // The page is hidden first so that the click is what shows it; the PointerEventData
        // carries no event system.
        maximizer.OnPointerClick(new PointerEventData(null));
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("page art", page.GetComponentInChildren<Image>().sprite.name);
        // After 2 s the width must be within 5 percent of 1066, between 1012.7 and 1066.
        EngineLoop.Run(2f);
        Assert.InRange(page.sizeDelta.x, 1066 * 0.95f, 1066f);

        // Setting minimize makes the next click hide the page instead.
        maximizer.minimize = true;
        maximizer.OnPointerClick(new PointerEventData(null));
        Assert.False(page.gameObject.activeSelf);
    }

    [Fact]
    public void ItemsSpinAndHeadsTurn()
    {
        Trial();
        var spin = Add<ItemSpinIndividual>();
        var spin2D = new GameObject("icon").AddComponent<RectTransform>().gameObject.AddComponent<ItemSpin2D>();
        var paused = new GameObject("paused icon").AddComponent<RectTransform>().gameObject.AddComponent<ItemSpin2DNoTimescale>();
        // Half a second giving 50 degrees on both spinners means they turn at 100 degrees per
        // second.
        EngineLoop.Run(0.5f);
        Assert.Equal(50f, spin.transform.eulerAngles.y, 1);
        Assert.Equal(50f, spin2D.transform.eulerAngles.z, 1);
        Press(KeyCode.Escape); // CharacterPause pauses the game: only the no-timescale spinner turns on
        EngineLoop.Run(0.5f);
        Assert.True(MoreMountains.CorgiEngine.GameManager.Instance.Paused);
        // While paused, the time-scaled 2D icon stays near 50 degrees, and the unscaled one keeps
        // turning to about 100 after a full second.
        Assert.InRange(spin2D.transform.eulerAngles.z, 49f, 52f);
        Assert.InRange(paused.transform.eulerAngles.z, 95f, 105f);

        var head = Add<head>();
        head.target = new GameObject("target").transform;
        head.target.position = new Vector3(10f, 0f, 0f);
        head.isenabled = true;
        EngineLoop.Step();
        // The target at (10, 0, 0) lies along +x from the origin, which is a yaw of 90 degrees.
        Assert.Equal(90f, head.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ImpactAudioNeverRepeatsTheLastClip()
    {
        var impact = Add<AudioSource>().gameObject.AddComponent<ImpactAudio>();
        var clips = new[] { new AudioClip { name = "c0" }, new AudioClip { name = "c1" }, new AudioClip { name = "c2" } };
        impact.impactSounds = clips;
        var hit = new Collision { relativeVelocity = Vector3.one };
        // The collision is delivered as a message rather than through physics, with a nonzero
        // relative velocity.
        impact.SendMessage("OnCollisionEnter", hit);
        var first = impact.GetComponent<AudioSource>().clip;
        Assert.NotEqual("c0", first.name);
        // c0 sits at index 0 before the hit and is not picked; after the hit, the played clip has
        // been placed at index 0.
        Assert.Same(first, impact.impactSounds[0]);
    }

    [Fact]
    public void WormAnimatorFollowsKeys()
    {
        var worm = Add<WormScript>();
        worm.anim = worm.gameObject.AddComponent<Animator>();
        worm.anim.AddParameter("a1", AnimatorControllerParameterType.Bool);
        // Q is held for one frame, and releasing it clears the bool on the following frame.
        Input.SetKey(KeyCode.Q, true);
        EngineLoop.Step();
        Assert.True(worm.anim.GetBool("a1"));
        Input.SetKey(KeyCode.Q, false);
        EngineLoop.Step();
        Assert.False(worm.anim.GetBool("a1"));
    }

    [Fact]
    public void LaserBeamCyclesOnAndOff()
    {
        var laser = Add<LineRenderer>("laser").gameObject.AddComponent<LaserManager>();
        laser.BeamTime = 1f;
        laser.BeamCooldown = 0.5f;
        laser.hotpoint = new GameObject("head").AddComponent<BoxCollider2D>().gameObject.AddComponent<LaserHeadMover>();
        laser.hotpoint.Range = new Vector2(-1f, 1f);
        laser.hotpoint.Speed = 4f;
        // Running 1.1 s passes the 1 s BeamTime, so the beam is off and the head is hidden.
        EngineLoop.Run(1.1f);
        Assert.False(laser.GetComponent<LineRenderer>().enabled);
        Assert.False(laser.hotpoint.gameObject.activeSelf);
        // Another 0.5 s brings the total to 1.6 s, which is past the 0.5 s cooldown, so the beam
        // is back on.
        EngineLoop.Run(0.5f);
        Assert.True(laser.GetComponent<LineRenderer>().enabled);
        // These bounds are 0.1 wider on each side than the head's Range of -1 to 1.
        Assert.InRange(laser.hotpoint.transform.position.x, -1.1f, 1.1f);
    }
}
