/*
 * Exercises level gameplay in play-mode scenes. Each fact starts a trial with Trial, builds or
 * finds the objects it needs, and moves the player with Goto. It then presses keys and advances
 * time through EngineLoop before asserting on shared singletons such as GlobalLevelList,
 * GUIManager, LostKnightInventory and MMAchievementManager. The L1 to L8 tags group the facts by
 * level feature, and the last two facts cover the player's HUD. Children and Floating are small
 * lookups used throughout, while Enemy and Boss build scripted enemies for the zone and boss
 * facts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : TestScene
{
    /// <summary>
    /// Names run from the parent's name plus 0 up to count - 1. For a parent named PickableSigil
    /// and a count of 4 they are PickableSigil0 to PickableSigil3, which the callers assign as the
    /// Red, Yellow, Blue and White models in that order.
    /// </summary>
    static GameObject[] Children(GameObject parent, int count) =>
        Enumerable.Range(0, count).Select(i => Scenes.Child(parent, parent.name + i)).ToArray();

    /// <summary>
    /// Scans every TextMeshPro in the scene for an exact text match, so a floating label is checked
    /// by its content and not by which object spawned it.
    /// </summary>
    static bool Floating(string text) => Object.FindObjectsOfType<TMPro.TextMeshPro>().Any(t => t.text == text);

    [Fact] // L1
    public void CoinAddsGoldAndCountsTowardTheGold5000Achievement()
    {
        // Walking to x = -2.5 is expected to reach the scene's coin. The asserts then find the
        // same 10 gold in three places: the progress list, the GUI gold text and the gold5000
        // achievement's progress.
        Character player = Trial("Ashen Road");
        Goto(player, -2.5f);
        Assert.Equal(10, GlobalLevelList.Instance.currency);
        Assert.Equal("10", GUIManager.Instance.GoldText.text);
        Assert.Equal(10, MMAchievementManager.AchievementsList.Find(a => a.AchievementID == "gold5000").ProgressCurrent);
        Assert.Null(GameObject.Find("Coin"));
    }

    [Fact] // L1
    public void TenthShardBecomesASigil()
    {
        Character player = Trial();
        // With nine red shards already held, this pickup is the tenth, which should turn into one
        // red sigil and reset the shard count to zero.
        GlobalLevelList.Instance.Shards[SigilType.Red] = 9;
        PickableSigilShard shard = Zone<PickableSigilShard>(-4f);
        // The shard gets a CorgiController whose platform mask holds only the ground layer;
        // shifting 1 by the layer index turns that index into a one-bit mask.
        shard.gameObject.AddComponent<CorgiController>().PlatformMask = 1 << Scenes.GroundLayer;
        GameObject[] models = Children(shard.gameObject, 4);
        shard.Red = models[0]; shard.Yellow = models[1]; shard.Blue = models[2]; shard.White = models[3];
        Goto(player, -4f);
        Assert.Equal(1, GlobalLevelList.Instance.Sigils[SigilType.Red]);
        Assert.Equal(0, GlobalLevelList.Instance.Shards[SigilType.Red]);
        Assert.True(Floating("+1 Red Sigil"));
    }

    [Fact] // L1
    public void SigilShowsItsTipAndIsNotFoundAgain()
    {
        Character player = Trial();
        // The tip starts hidden, so the later assert shows that collecting the sigil turned it on.
        GameObject tip = GUIManager.Instance.SigilTip = new GameObject("SigilTip");
        tip.SetActive(false);
        // Local factory for a blue sigil with a fixed ID. The second call places the same sigil
        // again after the first one has been collected.
        PickableSigil Sigil(float x)
        {
            PickableSigil s = Zone<PickableSigil>(x);
            GameObject[] m = Children(s.gameObject, 4);
            s.Red = m[0]; s.Yellow = m[1]; s.Blue = m[2]; s.White = m[3];
            s.type = SigilType.Blue; s.sigilID = "Crypt_Sigil"; s.ShowTip = true;
            return s;
        }
        PickableSigil sigil = Sigil(-4f);
        // After one frame the sigil shows only the model matching its type, which is checked next.
        EngineLoop.Step();
        Assert.True(sigil.Blue.activeSelf && !sigil.Red.activeSelf);
        Goto(player, -4f);
        Assert.Equal(1, GlobalLevelList.Instance.Sigils[SigilType.Blue]);
        Assert.True(Floating("+1 Blue Sigil"));
        Assert.Equal(1, MMAchievementManager.AchievementsList.Find(a => a.AchievementID == "sigils10").ProgressCurrent);
        Assert.False(sigil.Blue.activeSelf);
        // The tip is only expected after about a second of game time, hence the wait before
        // checking it.
        EngineLoop.Run(1.2f);
        Assert.True(tip.activeSelf);
        Assert.True(LostKnightInventory.Instance.Has("Crypt_Sigil"));
        Assert.Null(GameObject.Find("PickableSigil"));
        Sigil(-8f); // the same sigil placed again (a reloaded scene) goes at once
        // The duplicate gets two frames to remove itself, since its ID is already in the
        // inventory.
        EngineLoop.Step(); EngineLoop.Step();
        Assert.Null(GameObject.Find("PickableSigil"));
    }

    [Fact] // L1
    public void AnEnemysLootDropsShardsAndCoinsThatLand()
    {
        Trial("Ashen Road");
        // The level's chest supplies the shard and coin prefabs, so the dropped loot uses the same
        // prefabs as the chest.
        TreasureChest chest = Object.FindObjectOfType<TreasureChest>();
        LootProfiles loot = new GameObject("Loot").AddComponent<LootProfiles>();
        loot.ShardPrefab = chest.ShardPrefab; loot.CoinPrefab = chest.CoinPrefab;
        // Profile 0 drops yellow shards, at most 3, and 2 to 4 gold. The asserts below check
        // exactly these bounds: 1 to 3 shards and 2 to 4 coins.
        loot.lootProfiles.Add(new LootProfile { mainDrop = SigilType.Yellow, maxDrop = 3, minGold = 2, maxGold = 4 });
        // The enemy stands at x = 10, so its coins can be told apart from the level's own coins by
        // x > 5.
        Health enemy = new GameObject("Enemy", typeof(Character), typeof(Health)).GetComponent<Health>();
        enemy.transform.position = new Vector3(10f, 0f, 0f);
        enemy.LootProfileIndex = 0;
        // One frame passes before Kill so that the new components have started.
        EngineLoop.Step();
        enemy.Kill();
        PickableSigilShard[] shards = Object.FindObjectsOfType<PickableSigilShard>();
        PickableCoins[] coins = Object.FindObjectsOfType<PickableCoins>().Where(c => c.transform.position.x > 5f).ToArray();
        Assert.InRange(shards.Length, 1, 3);
        Assert.InRange(coins.Length, 2, 4);
        // Each shard must show the child model named after its type; for example, a Yellow shard
        // shows its child called Yellow.
        Assert.All(shards, s => Assert.True(s.transform.Find(s.type.ToString()).gameObject.activeSelf));
        EngineLoop.Run(3f);
        // Three seconds later every drop should have fallen and landed, with y between -0.1 and
        // 0.5.
        Assert.All(shards.Concat<Component>(coins), d => Assert.InRange(d.transform.position.y, -0.1f, 0.5f));
    }

    [Fact] // L1
    public void ChestOpensOnceAndIsGoneAfterReload()
    {
        Character player = Trial("Ashen Road");
        TreasureChest chest = Object.FindObjectOfType<TreasureChest>();
        Goto(player, -6.5f);
        Press(KeyCode.E);
        Assert.True(chest.isOpen);
        Assert.True(chest.GetComponent<Animator>().GetBool("isOpen"));
        EngineLoop.Run(1f);
        // Opening gives exactly one shard, and the second press leaves that count unchanged.
        Assert.Single(Object.FindObjectsOfType<PickableSigilShard>());
        Press(KeyCode.E); // already looted: nothing more
        // Single with a value checks that the chest's ID is in the inventory exactly once, so the
        // second press did not add it again.
        Assert.Single(LostKnightInventory.Instance.inventory, "AshenRoad_TreasureChest");

        // After Reset the same level is loaded again, and the chest, whose ID is already in the
        // inventory, is expected to be absent.
        EngineLoop.Reset();
        Trial("Ashen Road");
        Assert.Null(Object.FindObjectOfType<TreasureChest>());
    }

    [Fact] // L2
    public void KeyOpensItsGateAndTheGateStaysShutWithoutIt()
    {
        Character player = Trial("Ashen Road");
        KeyGate gate = Object.FindObjectOfType<KeyGate>();
        Animator door = gate.GetComponentInChildren<Animator>();
        // At x = -8 the player reaches the gate without the key, so pressing E leaves the door
        // shut and floats "Need key!".
        Goto(player, -8f);
        Press(KeyCode.E);
        Assert.False(door.GetBool("isOpen"));
        Assert.True(Floating("Need key!"));

        // The key lies at x = -4.5. Picking it up puts it in the inventory and shows the key icon.
        Goto(player, -4.5f);
        Assert.True(LostKnightInventory.Instance.Has(Scenes.GateKeyName));
        Assert.True(GUIManager.Instance.KeyIcon.activeSelf);
        Goto(player, -8f);
        Press(KeyCode.E);
        Assert.True(door.GetBool("isOpen"));
        // Opening the gate consumes the key: it leaves the inventory and the icon hides. After one
        // more second the gate's closed collider is disabled.
        Assert.False(LostKnightInventory.Instance.Has(Scenes.GateKeyName));
        Assert.False(GUIManager.Instance.KeyIcon.activeSelf);
        EngineLoop.Run(1f);
        Assert.False(gate.ClosedCollider.enabled);
    }

    [Fact] // L2
    public void ArmorSetRaisesMaxHealthAndIsSaved()
    {
        Character player = Trial();
        CameraController cam = Camera.main.GetComponent<CameraController>();
        Health health = player.GetComponent<Health>();
        // The maximum is captured before the pickup so that the +25 can be checked as a
        // difference.
        int before = health.ModifiedMaximumHealth;
        PickableArmorSet armor = Zone<PickableArmorSet>(-4f);
        armor.armorSet = "Crusader";
        // With RequiresActionToPickup set, walking in is not enough and E must be pressed.
        armor.RequiresActionToPickup = true;
        Goto(player, -4f);
        Press(KeyCode.E);
        // While the pickup plays, time runs at a quarter speed with the camera zoomed. Both are
        // back to normal after two seconds.
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(cam.Zoomed);
        EngineLoop.Run(2f);
        Assert.True(Floating("Max Health and Damage increased"));
        Assert.Equal(before + 25, health.ModifiedMaximumHealth);
        // The bar's fill drops below 1 because the maximum rose.
        Assert.True(GUIManager.Instance.HealthBar.fillAmount < 1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(cam.Zoomed);
        Assert.Null(GameObject.Find("PickableArmorSet"));
        // Picking up the armor writes saveGame.dat under DataPath.
        Assert.True(File.Exists(Path.Combine(DataPath, "saveGame.dat")));
    }

    [Fact] // L3
    public void LeverStartsItsPlatform()
    {
        Character player = Trial();
        MovingPlatform platform = new GameObject("Platform").AddComponent<MovingPlatform>();
        // The path is two points, straight up 3 units, at speed 3, so half a second after the
        // lever the platform should be above y = 1.
        platform.PathElements = new List<Vector3> { Vector3.zero, Vector3.up * 3f };
        platform.MovementSpeed = 3f;
        platform.ActivatedByLever = true;
        LeverPlatform lever = Zone<LeverPlatform>(-4f);
        lever.platform = platform;
        // A full second with y still at 0 shows that the lever-activated platform does not move on
        // its own.
        EngineLoop.Run(1f);
        Assert.Equal(0f, platform.transform.position.y);
        Goto(player, -4f);
        Press(KeyCode.E);
        EngineLoop.Run(0.5f);
        Assert.True(lever.used);
        Assert.True(platform.transform.position.y > 1f);
    }

    [Fact] // L4
    public void PoolHealsOnceUntilItRefills()
    {
        Character player = Trial();
        Health health = player.GetComponent<Health>();
        // Health starts at 10 so there is room to heal. The expected value is 10 plus half the
        // modified maximum, using integer division: for a maximum of 100 that is 10 + 50 = 60.
        health.CurrentHealth = 10;
        HealingPool pool = Zone<HealingPool>(-4f);
        pool.fullPool = true;
        pool.Indicator = new GameObject("Indicator");
        Goto(player, -4f);
        Press(KeyCode.E);
        int healed = 10 + health.ModifiedMaximumHealth / 2;
        Assert.Equal(healed, health.CurrentHealth);
        // The indicator hides once the pool is emptied, and the second press then heals nothing.
        Assert.False(pool.Indicator.activeSelf);
        Press(KeyCode.E); // the empty pool does nothing
        Assert.Equal(healed, health.CurrentHealth);
    }

    // The host's enemy of the given AI at x, with the weapons of no entity.
    static GameObject Enemy(System.Type ai, float x)
    {
        // A blank WeaponHandler is added only when GetWeapon finds none for Entity.none.
        if (GlobalWeaponManager.Instance.GetWeapon(Entity.none) == null) GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler());
        GameObject enemy = Scenes.BuildEnemy(ai, x);
        // The built enemy is activated before it is returned.
        enemy.SetActive(true);
        return enemy;
    }

    // A boss of the given AI at x = 10 with the ability A (its AI off: the test casts the ability).
    static A Boss<A>(System.Type ai) where A : CharacterAbility
    {
        GameObject boss = Enemy(ai, 10f);
        // With 1000 health, the statue's hit can be checked as exactly 1000 minus BeamDamage.
        boss.GetComponent<Health>().InitialHealth = 1000;
        boss.GetComponent<AIShootOnSightExtended>().enabled = false;
        return boss.AddComponent<A>();
    }

    [Fact] // L4
    public void BossPropsBreakTheBossesAbilities()
    {
        Character player = Trial();
        // Three bosses stand at x = 10, each paired with the prop that counters its ability. The
        // statue at -4 counters the spirit storm, the lullaby at -7 the rampage, and the remover
        // at -10 the frost armor.
        CharacterSpiritStorm storm = Boss<CharacterSpiritStorm>(typeof(AIShootSilana));
        SilanaStatue statue = Zone<SilanaStatue>(-4f);
        statue.BallEffect = new GameObject("Ball"); statue.BallBeamEffect = new GameObject("Beam");
        storm.Statues = new List<SilanaStatue> { statue };
        // The beam, lullaby and shatter effects start off, so each later assert shows that the
        // prop turned them on.
        statue.BallBeamEffect.SetActive(false);
        CharacterRampage rampage = Boss<CharacterRampage>(typeof(AIShootCerberus));
        CerberusLullaby lullaby = Zone<CerberusLullaby>(-7f);
        lullaby.LullabyEffect = new GameObject("Lullaby"); lullaby.LullabyReadyEffect = new GameObject("Ready");
        rampage.Lullaby = lullaby; rampage.RampageAreaDamage = new GameObject("RampageArea");
        rampage.EdgeLeft = new GameObject("EdgeLeft"); rampage.EdgeRight = new GameObject("EdgeRight");
        lullaby.LullabyEffect.SetActive(false);
        CharacterFrostArmor frost = Boss<CharacterFrostArmor>(typeof(AIShootLich));
        LichFrostArmorRemover remover = Zone<LichFrostArmorRemover>(-10f);
        remover.ActiveEffect = new GameObject("Active"); remover.Effect = new GameObject("Shatter");
        frost.ArmorRemover = remover; frost.ShieldEffect = new GameObject("Shield");
        remover.Effect.SetActive(false);
        Goto(player, -4f);
        Press(KeyCode.E); // no storm yet: the statue is asleep
        Assert.False(statue.BallEffect.activeSelf);
        // Casting the storm wakes the statue and shows its ball, and a press then fires the beam.
        storm.Storm();
        Assert.True(statue.BallEffect.activeSelf);
        Press(KeyCode.E);
        Assert.True(statue.BallBeamEffect.activeSelf);
        EngineLoop.Run(0.3f);
        // After 0.3 s the beam has struck the boss once for BeamDamage, and both effects are off
        // again.
        Assert.Equal(1000 - statue.BeamDamage, storm.GetComponent<Health>().CurrentHealth);
        Assert.False(statue.BallEffect.activeSelf || statue.BallBeamEffect.activeSelf);

        rampage.Rampage();
        rampage.SendMessage("FinishRampageWarmup"); // the warmup clip's event
        Assert.True(lullaby.LullabyReadyEffect.activeSelf);
        Goto(player, -7f);
        Press(KeyCode.E);
        // The lullaby puts the boss into preSleep and clears both the rampage damage area and the
        // ready effect.
        Assert.True(rampage.preSleep);
        Assert.False(rampage.RampageAreaDamage.activeSelf || lullaby.LullabyReadyEffect.activeSelf);
        Assert.True(lullaby.LullabyEffect.activeSelf);

        frost.FrostArmor();
        // SendMessage calls the method by name, applying the frost armor that makes the lich
        // invulnerable and lights the remover.
        frost.SendMessage("FrostArmorApplyEffect");
        Health lich = frost.GetComponent<Health>();
        Assert.True(lich.Invulnerable && remover.ActiveEffect.activeSelf);
        Goto(player, -10f);
        // Using the remover ends the invulnerability, hides the shield and the active effect, and
        // shows the shatter effect.
        Press(KeyCode.E);
        Assert.False(lich.Invulnerable || frost.ShieldEffect.activeSelf || remover.ActiveEffect.activeSelf);
        Assert.True(remover.Effect.activeSelf);
    }

    [Fact] // L5
    public void LightPuzzleSolvedLowersItsBarrier()
    {
        Character player = Trial();
        PuzzleLightBarrier barrier = new GameObject("LightBarrier").AddComponent<PuzzleLightBarrier>();
        barrier.Barrier = new GameObject("Bars");
        // The barrier has three lights and two elements, at x = -4 and x = -7, and each element
        // has three lights of its own.
        barrier.Lights = Children(barrier.gameObject, 3);
        foreach (float x in new[] { -4f, -7f })
        {
            PuzzleLightElement element = Zone<PuzzleLightElement>(x);
            element.Lights = Children(element.gameObject, 3);
            barrier.Elements.Add(element);
        }
        EngineLoop.Step();
        foreach (PuzzleLightElement element in barrier.Elements)
        {
            Goto(player, element.transform.position.x);
            // Each element is pressed at most three times, stopping as soon as it reports the
            // correct orientation.
            for (int i = 0; i < 3 && !element.IsInCorrectOrientation(); i++) Press(KeyCode.E);
        }
        EngineLoop.Run(1.5f);
        Assert.True(barrier.Elements.TrueForAll(e => e.puzzleSolved));
        // Once every element is solved, the barrier is expected to sink below y = -0.5 within 1.5
        // s.
        Assert.True(barrier.Barrier.transform.position.y < -0.5f);
    }

    [Fact] // L5
    public void RotatePuzzleSolvedLowersItsBarrier()
    {
        Character player = Trial();
        PuzzleRotateBarrier barrier = new GameObject("RotateBarrier").AddComponent<PuzzleRotateBarrier>();
        barrier.Barrier = new GameObject("Wall");
        PuzzleRotateElement element = Zone<PuzzleRotateElement>(-4f);
        element.Element = new GameObject("Statue");
        // The two presses below are expected to bring the element to GoalOrientation 3. After that
        // the wall sinks and the statue's y angle is above 0.
        element.GoalOrientation = 3;
        barrier.Elements = new List<PuzzleRotateElement> { element };
        Goto(player, -4f);
        Press(KeyCode.E);
        Press(KeyCode.E);
        EngineLoop.Run(1.5f);
        Assert.True(element.puzzleSolved);
        Assert.True(barrier.Barrier.transform.position.y < -0.5f);
        Assert.True(element.Element.transform.eulerAngles.y > 0f);
    }

    [Fact] // L6
    public void ZoneChangesTitleAndMusicAndTheSelectorLoadsALevel()
    {
        Character player = Trial();
        GUIManager.Instance.ZoneTitleText = new GameObject("ZoneTitle").AddComponent<Text>();
        ZoneChanger zone = Zone<ZoneChanger>(-4f);
        // There are two AudioSources, and the first holds the zone's music: a one-second mono clip
        // of 44100 samples at 44100 Hz.
        AudioSource music = zone.gameObject.AddComponent<AudioSource>();
        music.clip = AudioClip.Create("Crypt", 44100, 1, 44100, false);
        zone.gameObject.AddComponent<AudioSource>();
        zone.ZoneTitle = "The Crypt";
        zone.ChangesMusic = true;
        GameObject boss = Enemy(typeof(AIShootOnSightExtended), 10f);
        CameraController cam = Camera.main.GetComponent<CameraController>();
        // The boss fight freezes the player and points the camera at the boss until the cinematic
        // ends, then shows the boss HUD.
        zone.TriggersBossFight = true; zone.Boss = boss.GetComponent<Health>();
        Goto(player, -4f);
        Assert.Equal("The Crypt", GUIManager.Instance.ZoneTitleText.text);
        Assert.True(GUIManager.Instance.ZoneTitleText.gameObject.activeSelf);
        Assert.True(music.isPlaying);
        Assert.Equal(CharacterStates.CharacterConditions.Frozen, player.ConditionState.CurrentState);
        Assert.Equal(boss.transform, cam.Target);
        EngineLoop.Run(2.5f); // the cinematic's 0.5 s at a quarter speed
        Assert.Equal(1f, GUIManager.Instance.BossHUD.alpha);
        Assert.Equal(CharacterStates.CharacterConditions.Normal, player.ConditionState.CurrentState);
        Assert.Equal(player.transform, cam.Target);

        // Scenes are registered before the selector loads "Ashen Road" by name; one frame later it
        // is the active scene.
        Scenes.Register();
        new GameObject("Selector").AddComponent<LevelSelectorExtended>().GoToLevel("Ashen Road");
        EngineLoop.Step();
        Assert.Equal("Ashen Road", SceneManager.GetActiveScene().name);
    }

    [Fact] // L6
    public void NearThePlayerSpecialSightOpensAndLoopingSoundsPlay()
    {
        Character player = Trial();
        // The mob at x = 14 is the shooter whose SpecialSight the controller turns on near the
        // player and off at x = -25.
        GameObject mob = Enemy(typeof(AIShootOnSightExtended), 14f);
        SpecialSightController sight = Zone<SpecialSightController>(-4f);
        sight.Shoot = mob.GetComponent<AIShootOnSightExtended>();
        AudioSource brook = new GameObject("Brook").AddComponent<AudioSource>();
        // The brook sits at x = -50. It is silent while the player is far away and plays once the
        // player walks to x = -25.
        brook.transform.position = new Vector3(-50f, 0f, 0f);
        brook.clip = AudioClip.Create("Brook", 44100, 1, 44100, false);
        brook.loop = true; brook.volume = 0.1f;
        brook.Play();
        // SoundEmitter is added after Play, and one frame later the brook has stopped. Once it
        // plays again its volume of 0.1 is expected to be replaced by the SFX volume of 0.5.
        brook.gameObject.AddComponent<SoundEmitter>();
        SoundManager.Instance.SfxVolume = 0.5f;
        EngineLoop.Step();
        Assert.False(brook.isPlaying); // far from the player
        Goto(player, -4f);
        Assert.True(sight.Shoot.SpecialSight);
        Goto(player, -25f);
        Assert.False(sight.Shoot.SpecialSight);
        Assert.True(brook.isPlaying);
        Assert.Equal(0.5f, brook.volume);
    }

    /// <summary>
    /// Builds a dialogue box with a text, two portraits and two lines: Knight on the left, then
    /// Ghost on the right. The text is expected to show the speaker, a newline, then the line.
    /// </summary>
    static DialogueManager DialogueBox()
    {
        DialogueManager dm = new GameObject("Dialogue").AddComponent<DialogueManager>();
        dm.dialogueText = new GameObject("Text").AddComponent<Text>();
        dm.portrait1 = new GameObject("Left").AddComponent<Image>();
        dm.portrait2 = new GameObject("Right").AddComponent<Image>();
        dm.SetDialogue(new List<Line>
        {
            new Line { speaker = "Knight", line = "Who goes there?", position = LinePosition.left },
            new Line { speaker = "Ghost", line = "Only me.", position = LinePosition.right },
        });
        return dm;
    }

    [Fact] // L7
    public void DialogueIsClickedThrough()
    {
        Trial();
        DialogueManager dm = DialogueBox();
        bool ended = false;
        dm.cbDialogueEnd += () => ended = true;
        dm.StartDialogue();
        // Starting the dialogue pauses the game; ending it unpauses the game and hides the box.
        Assert.True(GameManager.Instance.Paused);
        EngineLoop.Run(0.5f);
        Assert.Equal("Knight\nWho goes there?", dm.dialogueText.text);
        Assert.True(dm.portrait1.enabled);
        // Each click advances one line, and the left portrait is off while the right speaker
        // talks. The click after the last line raises cbDialogueEnd.
        dm.OnPointerClick(null);
        EngineLoop.Run(0.5f);
        Assert.Equal("Ghost\nOnly me.", dm.dialogueText.text);
        Assert.False(dm.portrait1.enabled);
        dm.OnPointerClick(null);
        Assert.True(ended);
        Assert.False(dm.gameObject.activeSelf);
        Assert.False(GameManager.Instance.Paused);

        dm.EnableAndStartDialogue(); // shown again from its first line, paused
        Assert.True(GameManager.Instance.Paused);
        EngineLoop.Run(0.5f);
        Assert.Equal("Knight\nWho goes there?", dm.dialogueText.text);
    }

    [Fact] // L7
    public void AOneTimeDialogueTriggerOpensOnce()
    {
        Character player = Trial();
        DialogueManager dm = DialogueBox();
        // The box starts hidden, and entering the trigger is expected to show it.
        dm.gameObject.SetActive(false);
        DialogueTrigger trigger = Zone<DialogueTrigger>(-4f);
        trigger.dm = dm;
        trigger.OneTimeUse = true;
        trigger.EnterSoundEffect = AudioClip.Create("Chime", 44100, 1, 44100, false);
        Goto(player, -4f);
        Assert.True(dm.gameObject.activeSelf);
        // Counting AudioSources playing the chime checks that the sound played once and not again
        // on the second entry.
        Assert.Equal(1, Object.FindObjectsOfType<AudioSource>().Count(a => a.clip == trigger.EnterSoundEffect));
        dm.gameObject.SetActive(false);
        // Leaving to x = 0 and coming back re-enters the trigger.
        Goto(player, 0f);
        Goto(player, -4f); // used once
        Assert.False(dm.gameObject.activeSelf);
        Assert.Equal(1, Object.FindObjectsOfType<AudioSource>().Count(a => a.clip == trigger.EnterSoundEffect));
    }

    [Fact] // L8
    public void ShockerHurtsThePlayerWhileActive()
    {
        Character player = Trial();
        Health health = player.GetComponent<Health>();
        int before = health.CurrentHealth;
        StaminaWeaponDamageOnTouch area = Zone<StaminaWeaponDamageOnTouch>(-4f);
        // The area targets only the player's layer, written as a one-bit mask.
        area.TargetLayerMask = 1 << Scenes.PlayerLayer;
        ShockerBehaviour shocker = new GameObject("Shocker").AddComponent<ShockerBehaviour>();
        shocker.damageArea = area;
        shocker.DamageCaused = 20;
        shocker.ActiveTime = 1f;
        shocker.Cooldown = 1f;
        Goto(player, -4f);
        // Walking into the active area costs health at once. After an ActiveTime of 1 s the area
        // is off.
        Assert.True(health.CurrentHealth < before);
        EngineLoop.Run(1f);
        Assert.False(area.gameObject.activeSelf);
    }

    [Fact] // L8
    public void SpiderEggHatchesOnlyWhenSteppedOn()
    {
        Character player = Trial();
        // The egg is built by hand: a trigger collider, a shell renderer and one effect that
        // starts off.
        GameObject egg = new GameObject("SpiderEgg");
        egg.transform.position = new Vector3(-4f, 0f, 0f);
        egg.AddComponent<BoxCollider2D>().isTrigger = true;
        MeshRenderer shell = egg.AddComponent<MeshRenderer>();
        GameObject effect = new GameObject("Crack");
        effect.SetActive(false);
        SpiderEgg spiderEgg = egg.AddComponent<SpiderEgg>();
        spiderEgg.Effects = new List<GameObject> { effect };
        // Half a second alone does not hatch the egg. Only the player's step hides the shell and
        // shows the crack.
        EngineLoop.Run(0.5f);
        Assert.True(shell.enabled);
        Goto(player, -4f);
        Assert.False(shell.enabled);
        Assert.True(effect.activeSelf);
    }

    [Fact] // the player's HUD
    public void AnAlwaysVisibleAttackBarShowsOnUpdateUntilHidden()
    {
        Character player = Trial();
        AttackDurationBar bar = player.GetComponent<AttackDurationBar>();
        // The bar's visible part is the child named AttackDurationBar, which starts inactive.
        GameObject shown = player.transform.Find("AttackDurationBar").gameObject;
        Assert.True(bar.AlwaysVisible);
        Assert.False(shown.activeSelf);
        // With AlwaysVisible set, one update shows the bar and it is still shown two seconds
        // later. Only HideBar turns it off.
        bar.UpdateBar(0.5f, 0f, 1f);
        EngineLoop.Run(2f);
        Assert.True(shown.activeSelf);
        bar.HideBar();
        Assert.False(shown.activeSelf);
    }

    [Fact] // the player's HUD
    public void WithTheHammerTheAbility3ButtonShowsTheHammersSprites()
    {
        Character player = Trial();
        GlobalLevelList.Instance.AbilityUnlocked[2] = true;
        ButtonHighlights button = GameObject.Find("ButtonAbility3").GetComponent<ButtonHighlights>();
        // Four distinctly named sprites let each assert tell the sword images from the hammer
        // images.
        button.normalImage = new Sprite { name = "sword" };
        button.pressedImage = new Sprite { name = "sword pressed" };
        button.altNormalImage = new Sprite { name = "hammer" };
        button.altPressedImage = new Sprite { name = "hammer pressed" };
        Image image = button.GetComponent<Image>();
        // Tapping Q switches the weapon to the hammer, so the button shows the alternate sprites.
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Hammer, player.GetComponent<CharacterHandleStaminaWeapon>().CurrentWeapon.StaminaWeaponType);
        Assert.Equal(button.altNormalImage, image.sprite);
        // Holding Alpha3 for two frames shows the pressed hammer sprite, and one frame after
        // release the normal hammer sprite returns.
        Input.SetKey(KeyCode.Alpha3, true);
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Equal(button.altPressedImage, image.sprite);
        Input.SetKey(KeyCode.Alpha3, false);
        EngineLoop.Step();
        Assert.Equal(button.altNormalImage, image.sprite);
    }
}
