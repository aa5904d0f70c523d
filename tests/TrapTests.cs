/*
 * Builds each story trigger, ending sequence and hazard from plain GameObjects, or loads the
 * registered ending scenes, then advances EngineLoop by steps or seconds and checks what the
 * player, the HUD and the objects show. Trial() from TestScene supplies the player at x = 0 in a
 * fresh trial base, and Goto moves it and steps twice so triggers see the move. Hazards get their
 * spawned objects through EngineLoop.Prefab and deal damage through StaminaWeaponDamageOnTouch
 * limited to PlayerMask. Where the game would fire an animation event, the test sends the message
 * itself with SendMessage.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Story triggers and the ending scenes (L7), traps and hazards (L8).</summary>
public class TrapTests : TestScene
{
    /// <summary>
    /// The child can start inactive, so the code under test must activate it, and activeSelf then
    /// shows whether it did.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = Scenes.Child(parent, name);
        go.SetActive(active);
        return go;
    }

    [Fact] // L7
    public void TutorialTextShowsWhileInsideAndTheStoryPageOpensOnce()
    {
        // The GUI's tutorial text and story panel start inactive. The tutorial zone at x = -4 is
        // used only once, and the story zone sits at x = -8, both clear of the player at 0.
        Character player = Trial();
        GUIManager gui = GUIManager.Instance;
        gui.TutorialText = Child(gui.gameObject, "Tutorial", false).AddComponent<Text>();
        gui.StoryPanel = Child(gui.gameObject, "Story", false);
        gui.StoryText = Child(gui.StoryPanel, "StoryText").AddComponent<Text>();
        TutorialText tutorial = Zone<TutorialText>(-4f);
        tutorial.TutText = "Press Space to roll";
        tutorial.UseOnlyOnce = true;
        Zone<StoryPage>(-8f).StoryText = "Long ago...";

        // Entering the zone shows the text and leaving to x = 0 hides it; because of UseOnlyOnce,
        // a second entry leaves it hidden.
        Goto(player, -4f);
        Assert.True(gui.TutorialText.gameObject.activeSelf);
        Assert.Equal("Press Space to roll", gui.TutorialText.text);
        Goto(player, 0f);
        Assert.False(gui.TutorialText.gameObject.activeSelf);
        Goto(player, -4f); // used once
        Assert.False(gui.TutorialText.gameObject.activeSelf);

        // Entering this zone opens the story panel with its text.
        Goto(player, -8f);
        Assert.True(gui.StoryPanel.activeSelf);
        Assert.Equal("Long ago...", gui.StoryText.text);
        Goto(player, 0f);
        Goto(player, -8f); // a second visit does not toggle it shut
        Assert.True(gui.StoryPanel.activeSelf);
    }

    /// <summary>
    /// Steps a frame before each click, passes null event data, and stops only once the dialogue
    /// manager's object is inactive.
    /// </summary>
    static void ClickThrough(DialogueManager dm)
    {
        while (dm.gameObject.activeSelf) { EngineLoop.Step(); dm.OnPointerClick(null); }
    }

    [Fact] // L7
    public void EndingOneWalksTheKnightIntoTheDialogueThenWidensTheViewIntoEndingTwo()
    {
        // Loads the registered "End 1" scene; after one step the HUD is hidden, every ability is
        // refused and the idle-endgame animation flag is set.
        Scenes.Register();
        SceneManager.LoadScene("End 1");
        EngineLoop.Step();
        Character player = LevelManager.Instance.Players[0];
        DialogueManager dm = Object.FindObjectOfType<EndingSceneManager>().dm;
        Assert.False(GUIManager.Instance.HUD.activeSelf);
        Assert.All(player.GetComponents<CharacterAbility>(), a => Assert.False(a.AbilityPermitted));
        Assert.True(player._animator.GetBool("IdleEndgame"));
        Assert.False(player._animator.GetBool("GettingUp"));

        EngineLoop.Run(2.5f); // the idle clip's WalkOut walks the knight into the trigger at x = 4
        Assert.True(player.transform.position.x > 3f);
        // The trigger opens the dialogue. Once it is clicked through, the camera's field of view
        // is expected to pass 100 within 2 s, and the scene to switch to "End 2" 2.5 s later.
        Assert.Equal("Knight\nThe stars fall silent.", dm.dialogueText.text);
        ClickThrough(dm);
        EngineLoop.Run(2f);
        Assert.True(Camera.main.fieldOfView > 100f);
        EngineLoop.Run(2.5f);
        Assert.Equal("End 2", SceneManager.GetActiveScene().name);
    }

    [Fact] // L7
    public void EndingTwoRunsOnThePlayersClipsBackToTheMenu()
    {
        // "End 2" starts with the GettingUp flag set; when the flag clears after 2 s, the game is
        // paused on the first line of dialogue.
        Scenes.Register();
        SceneManager.LoadScene("End 2");
        EngineLoop.Step();
        Character player = LevelManager.Instance.Players[0];
        EndingSceneManager esm = Object.FindObjectOfType<EndingSceneManager>();
        DialogueManager dm = esm.dm;
        Assert.True(player._animator.GetBool("GettingUp"));

        EngineLoop.Run(2f); // getting up ends: the first dialogue, paused
        Assert.True(GameManager.Instance.Paused);
        Assert.False(player._animator.GetBool("GettingUp"));
        Assert.Equal("Knight\nWhere am I?", dm.dialogueText.text);
        // After the first dialogue closes, the monster sound plays within 1.5 s. Two seconds later
        // the player is in Ability1 and the game is paused again, and the second line shows 0.5 s
        // after that.
        ClickThrough(dm);
        EngineLoop.Run(1.5f);
        Assert.True(esm.MonsterSound.isPlaying);

        EngineLoop.Run(2f); // the idle clip ends: the second dialogue, paused
        Assert.Equal(CharacterStates.MovementStates.Ability1, player.MovementState.CurrentState);
        Assert.True(GameManager.Instance.Paused);
        EngineLoop.Run(0.5f);
        Assert.Equal("Knight\nI must go.", dm.dialogueText.text);
        // After the last dialogue, 6 s take the player past x = 5, fade the screen to nearly
        // opaque and show tbc; 3 s later the menu scene loads.
        ClickThrough(dm);
        EngineLoop.Run(6f);
        Assert.True(player.transform.position.x > 5f);
        Assert.True(GUIManager.Instance.Fader.alpha > 0.99f);
        Assert.True(esm.tbc.activeSelf);
        EngineLoop.Run(3f);
        Assert.Equal("3DMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Shifting 1 left by the player's layer number gives a mask holding that single layer, so the
    /// damage reaches only objects on it.
    /// </summary>
    static readonly LayerMask PlayerMask = 1 << Scenes.PlayerLayer;

    [Fact] // L8
    public void ShootingTrapFiresOnItsRateAndTheShotHurtsThePlayer()
    {
        // The arrow template has a trigger box and damage aimed only at the player layer; the trap
        // at (-6, 1) fires it once a second for 30 damage.
        Character player = Trial();
        Health health = player.GetComponent<Health>();
        int before = health.CurrentHealth;
        GameObject arrow = new GameObject("Arrow", typeof(BoxCollider2D), typeof(Projectile), typeof(StaminaWeaponDamageOnTouch));
        arrow.GetComponent<BoxCollider2D>().isTrigger = true;
        arrow.GetComponent<StaminaWeaponDamageOnTouch>().TargetLayerMask = PlayerMask;
        ShootingTrap trap = new GameObject("Trap").AddComponent<ShootingTrap>();
        trap.transform.position = new Vector3(-6f, 1f, 0f);
        trap.ShootProjectile = EngineLoop.Prefab(arrow);
        trap.ShootRate = 1f;
        trap.Damage = 30;
        // No shot exists at 0.9 s and exactly one exists at 1.1 s, so the first shot leaves
        // between those two times.
        EngineLoop.Run(0.9f);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        EngineLoop.Run(0.2f);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        EngineLoop.Run(1f); // 200 speed: 20 units a second
        // One more second must bring the shot to the player at x = 0 and take exactly the trap's
        // 30 health.
        Assert.Equal(before - 30, health.CurrentHealth);
    }

    [Fact] // L8
    public void FallingSwordLandsShakesTheCameraArmsItsAreaAndGoes()
    {
        // The sword starts 6 units above x = -5, falls at 10 units a second and treats only the
        // ground layer as a target.
        Trial();
        GameObject sword = new GameObject("FallingSword");
        sword.transform.position = new Vector3(-5f, 6f, 0f);
        sword.AddComponent<BoxCollider2D>().isTrigger = true;
        sword.AddComponent<Rigidbody2D>().velocity = Vector2.down * 10f;
        FallingSword fs = sword.AddComponent<FallingSword>();
        fs.TargetLayerMask = 1 << Scenes.GroundLayer;
        fs.Effect = EngineLoop.Prefab(new GameObject("Crash"));
        fs.DamageArea = Child(sword, "DamageArea", false);
        Vector3 camera = Camera.main.transform.position;
        // Steps at most 60 frames until the damage area turns on, then one more, so a sword that
        // never lands fails the assertion below instead of looping.
        for (int i = 0; i < 60 && !fs.DamageArea.activeSelf; i++) EngineLoop.Step();
        EngineLoop.Step();
        Assert.True(fs.DamageArea.activeSelf);
        // Instantiated copies carry Unity's "(Clone)" suffix, so this finds the spawned crash
        // effect, and a changed camera position shows the shake.
        Assert.NotNull(GameObject.Find("Crash(Clone)"));
        Assert.NotEqual(camera, Camera.main.transform.position);
        // Within 2 more seconds the sword destroys itself; fs == null relies on Unity's equality
        // for destroyed objects.
        EngineLoop.Run(2f);
        Assert.True(fs == null);
    }

    [Fact] // L8
    public void HookCatchesThePlayerAndDragsItBack()
    {
        Character player = Trial();
        // The thrower stands at x = -10 with its anchor one unit up. The hook prefab has a rope
        // and a trigger hook point that catches what it touches.
        GameObject enemy = new GameObject("HookThrower");
        enemy.transform.position = new Vector3(-10f, 0f, 0f);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Character>();
        CharacterHook ability = enemy.AddComponent<CharacterHook>();
        ability.HookAnchor = Child(enemy, "Anchor");
        ability.HookAnchor.transform.localPosition = Vector3.up;
        GameObject prefab = new GameObject("Hook");
        prefab.transform.localRotation = Quaternion.Euler(0f, 180f, 0f); // the rope is modelled along -x
        Hook hook = prefab.AddComponent<Hook>();
        hook.Rope = Child(prefab, "Rope");
        hook.HookPoint = Child(prefab, "HookPoint");
        hook.HookPoint.AddComponent<BoxCollider2D>().isTrigger = true;
        hook.HookPoint.AddComponent<HookHotpoint>();
        ability.HookPrefab = EngineLoop.Prefab(prefab);
        // One step lets the new components start before Hook() spawns the hook. SendMessage then
        // calls HookApplyEffect on the enemy's components, as an animation event would.
        EngineLoop.Step();
        ability.Hook();
        enemy.SendMessage("HookApplyEffect");
        EngineLoop.Run(0.5f);
        // Half a second in, the player is caught in the Hit state and pulled past x = -1 toward
        // the thrower.
        Assert.Equal(CharacterStates.MovementStates.Hit, player.MovementState.CurrentState);
        Assert.True(ability.hookedSomething);
        Assert.True(player.transform.position.x < -1f);
        // A second later the player is past x = -8, near the thrower at -10, the hook is gone and
        // the thrower is Idle again.
        EngineLoop.Run(1f);
        Assert.True(player.transform.position.x < -8f);
        Assert.Null(Object.FindObjectOfType<Hook>());
        Assert.Equal(CharacterStates.MovementStates.Idle, enemy.GetComponent<Character>().MovementState.CurrentState);
    }

    [Fact] // L8
    public void ArrowRainAndEruptionReleaseOneByOneThenClearUp()
    {
        // There are four inactive arrows over 2 s and six spikes over 3 s. The counts below fit
        // one release every 0.5 s (2 / 4 and 3 / 6), so 1.1 s in, each has released two.
        ArrowRainManager rain = new GameObject("ArrowRain").AddComponent<ArrowRainManager>();
        rain.RainDuration = 2f;
        rain.Arrows = Enumerable.Range(0, 4).Select(i => Child(rain.gameObject, "Arrow" + i, false)).ToList();
        EruptionManager eruption = new GameObject("Eruption").AddComponent<EruptionManager>();
        eruption.EruptionDuration = 3f;
        eruption.Spikes = Enumerable.Range(0, 6).Select(i => Child(eruption.gameObject, "Spike" + i, false)).ToList();
        EngineLoop.Run(1.1f);
        Assert.Equal(2, rain.Arrows.Count(a => a.activeSelf));
        Assert.Equal(2, eruption.Spikes.Count(a => a.activeSelf));
        // By 3.2 s everything is out. By 5.2 s the eruption has destroyed itself while the rain
        // remains, and the rain is gone by 6.4 s; the == null checks rely on Unity's equality for
        // destroyed objects.
        EngineLoop.Run(2.1f);
        Assert.All(rain.Arrows, a => Assert.True(a.activeSelf));
        Assert.All(eruption.Spikes, a => Assert.True(a.activeSelf));
        EngineLoop.Run(2f);
        Assert.True(eruption == null);
        Assert.False(rain == null);
        EngineLoop.Run(1.2f);
        Assert.True(rain == null);
    }

    [Fact] // L8
    public void HomingShotsChaseOrStrikeWhereThePlayerWasAndTheBoomerangComesBack()
    {
        // Both shots start at (-8, 6) with speed 40 and DamageTakenNonDamageable set to 100; the
        // striker's health falling to 0 or below near the origin is the test's sign that it struck
        // there.
        Character player = Trial();
        HomingProjectile Shot(bool homing)
        {
            GameObject go = new GameObject("Shot", typeof(BoxCollider2D), typeof(Health), typeof(StaminaWeaponDamageOnTouch));
            go.transform.position = new Vector3(-8f, 6f, 0f);
            go.GetComponent<StaminaWeaponDamageOnTouch>().DamageTakenNonDamageable = 100;
            HomingProjectile shot = go.AddComponent<HomingProjectile>();
            shot.Speed = 40f;
            shot.TrueHoming = homing;
            return shot;
        }
        HomingProjectile chaser = Shot(true), striker = Shot(false);
        Projectile boomerang = new GameObject("Boomerang").AddComponent<Projectile>();
        boomerang.Speed = 10f;
        boomerang.Direction = Vector3.right;
        boomerang.gameObject.AddComponent<Boomerang>();
        // The player moves to x = 8 before any step, so the non-homing shot must keep to the
        // origin while the homing shot follows to x > 3.
        player.transform.position = new Vector3(8f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(striker.GetComponent<Health>().CurrentHealth <= 0); // reached the old spot
        Assert.True(Vector3.Distance(striker.transform.position, Vector3.zero) < 1f);
        EngineLoop.Run(3f);
        Assert.True(chaser.transform.position.x > 3f && chaser.transform.position.y < 3f);
        // The boomerang, sent right at speed 10, must be past x = 2 after 4 s, then 4 s later be
        // back to the left of that point and below y = -2.
        float far = boomerang.transform.position.x;
        Assert.True(far > 2f);
        EngineLoop.Run(4f);
        Assert.True(boomerang.transform.position.x < far && boomerang.transform.position.y < -2f);
    }

    [Fact] // L8
    public void SpearPrisonRisesAfterItsWarningAndItsSpearHoldsThePlayer()
    {
        // The prison stands where the player will be moved, at x = -4, with its warning on and its
        // cage off.
        Character player = Trial();
        SpearPrison prison = new GameObject("SpearPrison").AddComponent<SpearPrison>();
        prison.transform.position = new Vector3(-4f, 0f, 0f);
        prison.Warning = Child(prison.gameObject, "Warning");
        prison.Prison = Child(prison.gameObject, "Prison", false);
        GameObject spear = Child(prison.Prison, "Spear");
        spear.transform.localPosition = new Vector3(0.3f, 0f, 0f);
        BoxCollider2D box = spear.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(1f, 2f); box.offset = new Vector2(0f, 1f); box.enabled = false;
        prison.Prison.AddComponent<SpearHotpointManager>().sh = spear.AddComponent<SpearHotpoint>();
        Goto(player, -4f);
        // The cage is still down at 1 s and up by 1.6 s, by which time the warning is gone.
        EngineLoop.Run(1f);
        Assert.False(prison.Prison.activeSelf);
        EngineLoop.Run(0.6f);
        Assert.True(prison.Prison.activeSelf);
        Assert.False(prison.Warning.activeSelf);
        // One step lets the cage start before the spear is enabled.
        EngineLoop.Step();
        prison.Prison.SendMessage("EnableSpear"); // the spears' animation event
        EngineLoop.Run(0.1f);
        Assert.Equal(CharacterStates.MovementStates.Hit, player.MovementState.CurrentState);
        // The held player sits at the spear's x, -4 + 0.3 = -3.7, and the spear's box has been
        // resized to 4 by 1.
        Assert.Equal(-3.7f, player.transform.position.x, 3);
        Assert.Equal(new Vector2(4f, 1f), box.size);
        // DisableSpear turns the box off at once, with no step needed.
        prison.Prison.SendMessage("DisableSpear");
        Assert.False(box.enabled);
    }

    [Fact] // L8
    public void SnakeEggGrowsExplodesAndTheNestLaysANewOne()
    {
        // The egg has 150 health and is destroyed with no delay. Its blast circle of radius 2
        // starts disabled and deals 20 to the player layer, and the nest at x = -4 lays eggs at
        // exactly 1 s intervals.
        Character player = Trial();
        Health health = player.GetComponent<Health>();
        int before = health.CurrentHealth;
        GameObject egg = new GameObject("SnakeEgg");
        Health shell = egg.AddComponent<Health>();
        shell.InitialHealth = 150; shell.DelayBeforeDestruction = 0f;
        SnakeEggBehaviour behaviour = egg.AddComponent<SnakeEggBehaviour>();
        behaviour.MeshScaler = Child(egg, "Mesh");
        behaviour.MaxScale = 1.2f;
        behaviour.Explosion = EngineLoop.Prefab(new GameObject("Explosion"));
        behaviour.damageArea = Child(egg, "DamageArea").AddComponent<CircleCollider2D>();
        behaviour.damageArea.isTrigger = true; behaviour.damageArea.radius = 2f; behaviour.damageArea.enabled = false;
        StaminaWeaponDamageOnTouch blast = behaviour.damageArea.gameObject.AddComponent<StaminaWeaponDamageOnTouch>();
        blast.TargetLayerMask = PlayerMask; blast.DamageCaused = 20; blast.DamageTakenDamageable = 100;
        SnakeEggManager nest = new GameObject("SnakeNest").AddComponent<SnakeEggManager>();
        nest.transform.position = new Vector3(-4f, 0f, 0f);
        nest.SnakeEgg = EngineLoop.Prefab(egg);
        nest.MinSpawnTime = nest.MaxSpawnTime = 1f;
        // The player stands at the nest, and an egg is already among the nest's children after the
        // two steps of Goto.
        Goto(player, -4f);
        SnakeEggBehaviour first = nest.GetComponentInChildren<SnakeEggBehaviour>();
        // The blast is still off at 2.5 s and on by 3.1 s, with the explosion spawned and 20 taken
        // from the player's health.
        EngineLoop.Run(2.5f);
        Assert.False(first.damageArea.enabled);
        EngineLoop.Run(0.6f);
        Assert.True(first.damageArea.enabled);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal(before - 20, health.CurrentHealth);
        // The egg remains at 3.8 s. After it goes, the nest stays empty until one spawn interval
        // lays the next egg.
        EngineLoop.Run(0.7f);
        Assert.False(first == null);
        EngineLoop.Run(0.5f); // its blast lasts a second, and takes the rest of its health
        Assert.True(first == null);
        Assert.Null(nest.GetComponentInChildren<SnakeEggBehaviour>());
        EngineLoop.Run(1f);
        Assert.NotNull(nest.GetComponentInChildren<SnakeEggBehaviour>());
    }
}
