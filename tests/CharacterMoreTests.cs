/*
 * Exercises player and enemy character scripts in the host's trial scene, asserting on health,
 * movement state, positions and spawned objects. xUnit makes a new instance for each [Fact], so
 * the constructor rebuilds the scene and finds the player and the TrainingDummy before every test.
 * Time moves only through EngineLoop.Step, one frame, and EngineLoop.Run, a span of seconds, so
 * each timed check counts from the test's own calls. Keys come from Input.SetKey, Press and Tap,
 * and SendMessage calls named methods at moments the test picks. Enemies from Enemy have their AI
 * switched off, so the tests call their abilities directly.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Move = MoreMountains.CorgiEngine.CharacterStates.MovementStates;

/// <summary>The player's remaining scripts (C1-C6, E3) and the enemy abilities that move or that no AI calls (N3), in the host's trial scene.</summary>
public class CharacterMoreTests : TestScene
{
    readonly GameObject player, dummy;
    Health PlayerHealth => player.GetComponent<Health>();
    static Move StateOf(GameObject go) => go.GetComponent<Character>().MovementState.CurrentState;
    /// <summary>
    /// Matches by name prefix, so "Venom(" counts clones named Venom(Clone) but not an object named
    /// just Venom; each call scans EngineLoop.Objects afresh.
    /// </summary>
    static int Count(string name) => EngineLoop.Objects.Count(o => o.name.StartsWith(name));

    public CharacterMoreTests()
    {
        new GlobalLevelList();
        // TrialBase, from TestScene, builds the scene named Trial and returns the object these
        // tests treat as the player.
        player = TrialBase("Trial");
        dummy = GameObject.Find("TrainingDummy");
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler());
    }

    static GameObject At(string name, float x, params System.Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // Only x is set and y and z stay 0, so every object made here sits on the line y = 0
        // unless moved afterwards, as the boulder is.
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    /// An enemy of the host at x whose AI stays off (the test calls its ability as the AI would), with a sword that hurts the player.
    static GameObject Enemy(System.Type ai, float x)
    {
        // BuildEnemy takes the AI script type and an x position; the next two lines expect the
        // result to carry AIShootOnSightExtended and AIWalkExtended whichever ai type is passed.
        GameObject e = Scenes.BuildEnemy(ai, x);
        e.GetComponent<AIShootOnSightExtended>().enabled = false;
        e.GetComponent<AIWalkExtended>().WalkBehaviour = AIWalkExtended.WalkBehaviours.Immobile;
        StaminaMeleeWeapon sword = EngineLoop.Prefab(new GameObject("Claws")).AddComponent<StaminaMeleeWeapon>();
        // A mask with only the player's layer bit set, so the claws hit objects on that layer
        // alone.
        sword.TargetLayerMask = 1 << Scenes.PlayerLayer;
        // These 15 damage points are what the leap test later counts: 100 − 15 = 85.
        sword.AreaOffset = new Vector2(1, 1); sword.AreaSize = new Vector2(3, 2); sword.ActiveDuration = 0.2f; sword.DamageCaused = 15;
        e.GetComponent<CharacterHandleStaminaWeapon>().SwordWeapon = sword;
        return e;
    }

    [Fact]
    public void C1_ABowShotFliesFromTheFacingSideAndHurtsItsTarget()
    {
        // The arrow prefab: a trigger collider, a projectile at speed 100, and touch damage of 10
        // aimed at the player's layer.
        GameObject arrow = EngineLoop.Prefab(new GameObject("Arrow"));
        arrow.AddComponent<BoxCollider2D>().isTrigger = true;
        arrow.AddComponent<Projectile>().Speed = 100f;
        StaminaWeaponDamageOnTouch touch = arrow.AddComponent<StaminaWeaponDamageOnTouch>();
        touch.TargetLayerMask = 1 << Scenes.PlayerLayer; touch.DamageCaused = 10;
        StaminaProjectileWeapon bow = EngineLoop.Prefab(new GameObject("Bow")).AddComponent<StaminaProjectileWeapon>();
        bow.StaminaWeaponType = WeaponTypes.Bow; bow.ProjectilePrefab = arrow; bow.ProjectileSpawnOffset = new Vector3(0.5f, 1f, 0f);
        GameObject archer = Enemy(typeof(AIShootOnSightExtended), 6f);
        archer.SetActive(true);
        EngineLoop.Step();
        CharacterHandleStaminaWeapon hand = archer.GetComponent<CharacterHandleStaminaWeapon>();
        hand.ChangeWeapon(bow);
        hand.EventCorrelatedWeaponAttack();
        // The spawn offset's 0.5 in x, taken on the side the archer faces, puts the arrow near 6 −
        // 0.5 = 5.5 when it faces lower x; the range 5 to 5.9 expects that side.
        Assert.InRange(GameObject.Find("Arrow(Clone)").transform.position.x, 5f, 5.9f);
        EngineLoop.Run(1f);
        // At speed 100 the arrow arrives well within the second, and one hit of 10 leaves 100 − 10
        // = 90.
        Assert.Equal(90, PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void C3_SecondaryAttackBlocksWhileHeldAndForAnAiTime()
    {
        Object.Destroy(player.GetComponent<CharacterBlock>());
        player.AddComponent<CharacterSecondaryAttack>();
        Input.SetKey(KeyCode.K, true);
        EngineLoop.Step(); EngineLoop.Step();
        Assert.Equal(Move.Blocking, StateOf(player));
        // The enemy stands at x 1 and is flipped; its 30 damage must leave health at 100 while the
        // held block lasts.
        GameObject enemy = At("Enemy", 1, typeof(Character));
        enemy.GetComponent<Character>().Flip();
        PlayerHealth.Damage(30, enemy, 0f, 0f);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        Input.SetKey(KeyCode.K, false);
        EngineLoop.Step();
        Assert.Equal(Move.Idle, StateOf(player));
        // The same ability on the dummy with no key: AIBlock(0.5) must still show Blocking at 0.3
        // s and be over by 0.6 s.
        CharacterSecondaryAttack guard = dummy.AddComponent<CharacterSecondaryAttack>();
        EngineLoop.Step();
        guard.AIBlock(0.5f);
        EngineLoop.Run(0.3f);
        Assert.Equal(Move.Blocking, StateOf(dummy));
        EngineLoop.Run(0.3f);
        Assert.Equal(Move.Idle, StateOf(dummy));
    }

    [Fact]
    public void C5_DebuffsTickStunAndShowTheirEffectsForTheirDuration()
    {
        GameObject fx = EngineLoop.Prefab(new GameObject("SlowFx", typeof(DL_effectDestory)));
        GameObject caster = new GameObject("Caster", typeof(DebuffDoT), typeof(DebuffSlow), typeof(ImpactStun));
        caster.GetComponent<DebuffSlow>().Effects.Add(fx);
        caster.GetComponent<DebuffSlow>().SlowDuration = 2f;
        EngineLoop.Step();
        // The hit itself takes 10, and D is held so the player would walk right unless stunned.
        PlayerHealth.Damage(10, caster, 0f, 0f);
        Input.SetKey(KeyCode.D, true);
        EngineLoop.Run(1.5f);
        // Health trace: the hit gives 100 − 10 = 90, damage over time brings it to 80 by 1.5 s and
        // 60 by 3.1 s, and at 4.1 s it has stopped falling.
        Assert.Equal(80, PlayerHealth.CurrentHealth);
        Assert.Equal(Move.Hit, StateOf(player));
        // Assert.Equal with precision 2 compares both values rounded to two decimals, so x must
        // stay at about 0 while the stun holds despite D.
        Assert.Equal(0f, player.transform.position.x, 2);
        // One slow effect lives within SlowDuration of 2 s; by 3.1 s it must be gone.
        Assert.Equal(1, Count("SlowFx"));
        EngineLoop.Run(1.6f);
        Assert.Equal(60, PlayerHealth.CurrentHealth);
        Assert.Equal(0, Count("SlowFx"));
        EngineLoop.Run(1f);
        Assert.Equal(60, PlayerHealth.CurrentHealth);
        // Once the stun ends, the held D key carries the player past x = 3 by 4.1 s.
        Assert.True(player.transform.position.x > 3f, "the stun is over");
    }

    [Fact]
    public void C6_GemIconsFollowTheCollectionAndTheNewGemFadesIntoTheAmulet()
    {
        Image icon = new GameObject("FireIcon", typeof(Image), typeof(GemstoneManager)).GetComponent<Image>();
        icon.GetComponent<GemstoneManager>().gem = Gemstone.Fire;
        GameObject amulet = Amulet(Gemstone.Earth, Gemstone.Fire, Gemstone.Air);
        // Local function: finds the amulet child named after the gem and returns its renderer's
        // material, whose _Threshold the checks read.
        Material Piece(Gemstone g) => amulet.transform.Find(g.ToString()).GetComponent<Renderer>().material;
        Material earth = Piece(Gemstone.Earth), fire = Piece(Gemstone.Fire), air = Piece(Gemstone.Air);
        amulet.SetActive(true); // the manager finds its pieces on enable
        EngineLoop.Step();
        // No gem is collected yet, so the Fire icon starts disabled.
        Assert.False(icon.enabled);
        GlobalLevelList.Instance.gemstones.AddRange(new[] { Gemstone.Earth, Gemstone.Fire });
        amulet.GetComponent<AmuletManager>().FadeInChild(Gemstone.Fire);
        EngineLoop.Run(1f);
        Assert.True(icon.enabled);
        // After one second the collected Earth piece reads 0, the uncollected Air piece 1.1, and
        // Fire, partway through its fade, lies between 0.88 and 0.92.
        Assert.Equal(0f, earth.GetFloat("_Threshold"));
        Assert.Equal(1.1f, air.GetFloat("_Threshold"));
        Assert.InRange(fire.GetFloat("_Threshold"), 0.88f, 0.92f);
        // Six seconds in, Fire's threshold has reached 0 or below and the amulet object is
        // inactive.
        EngineLoop.Run(5f);
        Assert.False(amulet.activeSelf);
        Assert.True(fire.GetFloat("_Threshold") <= 0f);
    }

    [Fact]
    public void E3_ItemSpinTurnsAtItsRateThroughTheUpdateManagerWhileEnabled()
    {
        ItemSpin spin = new GameObject("Relic", typeof(ItemSpin)).GetComponent<ItemSpin>();
        spin.spinY = 90f;
        // At spinY 90 degrees per second, one second turns y to about 90; the 88 to 92 range
        // allows for frame stepping.
        EngineLoop.Run(1f);
        Assert.InRange(spin.transform.eulerAngles.y, 88f, 92f);
        // Disabled, the spin must not turn further, so y stays in the same range.
        spin.enabled = false;
        EngineLoop.Run(1f);
        Assert.InRange(spin.transform.eulerAngles.y, 88f, 92f);
    }

    [Fact]
    public void C1_HitTextRisesAndFadesTheDummyWobblesAndTheAttackBarShowsTheTiming()
    {
        Press(KeyCode.J);
        // SendMessage calls the attack's hit method directly, right after the J press starts the
        // attack.
        player.SendMessage("EventCorrelatedWeaponAttack");
        EngineLoop.Step();
        TMPro.TextMeshPro text = Object.FindObjectOfType<FloatingDamageText>().GetComponent<TMPro.TextMeshPro>();
        // The dummy's hit shows its damage, 20, as floating text.
        Assert.Equal("20", text.text);
        EngineLoop.Run(0.5f);
        // Half a second on, the text has risen above y 2 and its alpha is under 0.6, while the
        // dummy is turned off zero.
        Assert.True(text.transform.position.y > 2f && text.color.a < 0.6f);
        Assert.NotEqual(0f, dummy.transform.eulerAngles.y);
        EngineLoop.Run(0.6f);
        // By 1.1 s the floating text object no longer exists.
        Assert.Null(Object.FindObjectOfType<FloatingDamageText>());

        AttackDurationBar bar = player.GetComponent<AttackDurationBar>();
        Transform shown = player.transform.Find("AttackDurationBar");
        Assert.False(shown.gameObject.activeSelf);
        bar.AlwaysVisible = false;
        player.GetComponent<CharacterHandleStaminaWeapon>().InterruptAttack();
        // UpdateBar(0.25, 0, 1) must scale the foreground to 0.25 in x, colour it red and show the
        // bar; with AlwaysVisible false it is hidden again within 1.1 s.
        bar.UpdateBar(0.25f, 0f, 1f);
        Transform front = shown.Find("AttackBar Foreground");
        Assert.Equal(0.25f, front.localScale.x);
        Assert.Equal(Color.red, front.GetComponent<Image>().color);
        Assert.True(shown.gameObject.activeSelf);
        EngineLoop.Run(1.1f);
        Assert.False(shown.gameObject.activeSelf);
    }

    [Fact]
    public void C5_BossCleaveHurtsUnlessThePlayerRolledThroughIt()
    {
        CharacterBossAbilityTarget target = player.GetComponent<CharacterBossAbilityTarget>();
        GameObject boss = At("Boss", 2, typeof(Character));
        EngineLoop.Step();
        // A cleave of 25 from the boss at x 2 lands: 100 − 25 = 75.
        target.ProcessBossAbility(AbilityType.Cleave, 25, null, boss);
        Assert.Equal(75, PlayerHealth.CurrentHealth);
        EngineLoop.Run(0.6f);
        // Tapping LeftShift starts a roll; cleaves at once and 0.5 s later both miss, so health
        // holds at 75.
        Tap(KeyCode.LeftShift);
        target.ProcessBossAbility(AbilityType.Cleave, 25, null, boss);
        EngineLoop.Run(0.5f);
        target.ProcessBossAbility(AbilityType.Cleave, 25, null, boss);
        Assert.Equal(75, PlayerHealth.CurrentHealth);
        EngineLoop.Run(0.7f);
        // 1.2 s after the tap the roll no longer protects and the cleave lands: 75 − 25 = 50.
        target.ProcessBossAbility(AbilityType.Cleave, 25, null, boss);
        Assert.Equal(50, PlayerHealth.CurrentHealth);
    }

    /// The dashes move by walk commands in the Ability4 state: the ghost crosses to one edge and back, then vanishes;
    /// the spider runs to the edge it faces, dropping puddles, and stops.
    [Fact]
    public void N3_EnemyDashesTravelByWalkCommandsAndEnd()
    {
        GameObject ghost = Enemy(typeof(AIShootGhost), 25);
        CharacterGhostDash dash = ghost.AddComponent<CharacterGhostDash>();
        dash.EdgeLeft = At("EdgeL", 10); dash.EdgeRight = At("EdgeR", 40);
        dash.DashAreaDamage = new GameObject("GhostArea");
        dash.TeleportEffect = EngineLoop.Prefab(new GameObject("Poof"));
        dash.smr = ghost.AddComponent<SkinnedMeshRenderer>();
        GameObject spider = Enemy(typeof(AIShootSpiderQueen), 30);
        CharacterSpiderDash run = spider.AddComponent<CharacterSpiderDash>();
        run.EdgeLeft = At("EdgeL2", 12); run.EdgeRight = At("EdgeR2", 50);
        run.SpiderDashAreaDamage = new GameObject("SpiderArea");
        run.PoisonPuddle = EngineLoop.Prefab(new GameObject("Puddle"));
        run.DashBoost = 2f;
        ghost.SetActive(true); spider.SetActive(true);
        EngineLoop.Step();
        // Both dashes are started as the AI would, then after a step ApplyDash is sent to each.
        dash.Dash(); run.SpiderDash();
        EngineLoop.Step();
        ghost.SendMessage("ApplyDash"); spider.SendMessage("ApplyDash");
        // min starts high and max low, so the first recorded ghost x replaces both.
        float min = 99, max = 0;
        // At most 300 steps: a dash that never leaves Ability4 ends the loop and fails on the Idle
        // check instead of hanging the test.
        for (int i = 0; i < 300 && (StateOf(ghost) == Move.Ability4 || StateOf(spider) == Move.Ability4); i++)
        {
            if (StateOf(ghost) == Move.Ability4) { min = Mathf.Min(min, ghost.transform.position.x); max = Mathf.Max(max, ghost.transform.position.x); }
            EngineLoop.Step();
        }
        Assert.Equal(Move.Idle, StateOf(ghost));
        // The ghost must reach the left edge at 10 and the right edge at 40, allowed 0.7 past each
        // edge and 0.1 short of it.
        Assert.InRange(min, 9.3f, 10.1f);
        Assert.InRange(max, 39.9f, 40.7f);
        Assert.False(dash.smr.enabled || dash.DashAreaDamage.activeSelf);
        Assert.Equal(Move.Idle, StateOf(spider));
        // The spider must end by its left edge at 12, within the same margins.
        Assert.InRange(spider.transform.position.x, 11.3f, 12.1f);
        Assert.False(run.SpiderDashAreaDamage.activeSelf);
        Assert.True(Count("Puddle") >= 1);
    }

    /// Abilities no AI script calls, driven as an AI would: the venom rain, the burrow to another spawn, the leap strike.
    [Fact]
    public void N3_VenomSpitBurrowAndLeapAttackWorkWhenCalled()
    {
        GameObject snake = Enemy(typeof(AIShootOnSightExtended), 12);
        CharacterVenomSpit venom = snake.AddComponent<CharacterVenomSpit>();
        GameObject drop = new GameObject("Venom", typeof(PoolableObject), typeof(Projectile));
        venom.VenomSpitProjectile = EngineLoop.Prefab(drop);
        // A cast time of 1 s; the state checks below come at 0.6 s, still casting in spirit, and
        // at 1.1 s, after it.
        venom.AbilityCastTime = 1f;
        GameObject queen = Enemy(typeof(AIShootOnSightExtended), 20);
        CharacterSpiderTeleport burrow = queen.AddComponent<CharacterSpiderTeleport>();
        burrow.PossibleSpawns = new System.Collections.Generic.List<GameObject> { At("Spawn20", 20), At("Spawn30", 30), At("Spawn40", 40) };
        burrow.InitialSpawn = burrow.PossibleSpawns[0];
        GameObject leaper = Enemy(typeof(AIShootOnSightExtended), 5);
        CharacterLeapAttack leap = leaper.AddComponent<CharacterLeapAttack>();
        snake.SetActive(true); queen.SetActive(true); leaper.SetActive(true);
        EngineLoop.Step();

        venom.VenomSpit();
        Assert.Equal(Move.Ability1, StateOf(snake));
        snake.SendMessage("ApplyVenomSpitEffect");
        EngineLoop.Run(0.6f);
        // Ten venom clones by 0.6 s; the "Venom(" prefix leaves the prefab itself out of the
        // count.
        Assert.Equal(10, Count("Venom("));
        // Every projectile lies below x 4.5, far from the snake at 12.
        Assert.All(Object.FindObjectsOfType<Projectile>(), p => Assert.True(p.transform.position.x < 4.5f));
        EngineLoop.Run(0.5f);
        Assert.Equal(Move.Idle, StateOf(snake));

        float[] spots = new float[2];
        // Two burrows in a row: the first must leave the initial spawn at 20, and the second must
        // land somewhere other than the first.
        for (int i = 0; i < 2; i++)
        {
            burrow.Burrow();
            Assert.Equal(Move.Ability1, StateOf(queen));
            queen.SendMessage("EndBurrow");
            spots[i] = queen.transform.position.x;
            queen.SendMessage("EndTeleport");
            Assert.Equal(Move.Idle, StateOf(queen));
        }
        Assert.NotEqual(20f, spots[0]);
        Assert.NotEqual(spots[0], spots[1]);

        leap.StartLeap();
        // Half a second into the leap the leaper is Rolling yet still at about x 5, with
        // Assert.Equal rounding to one decimal.
        EngineLoop.Run(0.5f);
        Assert.Equal(Move.Rolling, StateOf(leaper));
        Assert.Equal(5f, leaper.transform.position.x, 1);
        EngineLoop.Run(0.8f);
        Assert.Equal(Move.Idle, StateOf(leaper));
        // By 1.3 s it has landed between 0.5 and 2.5 and its claws have hit once: 100 − 15 = 85.
        Assert.InRange(leaper.transform.position.x, 0.5f, 2.5f);
        Assert.Equal(85, PlayerHealth.CurrentHealth);
    }

    /// Boss abilities left in their state: a refused charge, the scythe throw, the whirls of a whirlwind.
    [Fact]
    public void N3_BossAbilitiesEndTheirStateAndWhirlTheirCount()
    {
        GameObject angel = Enemy(typeof(AIShootOnSightExtended), 8);
        CharacterCharge charge = angel.AddComponent<CharacterCharge>();
        CharacterScytheThrow scythe = angel.AddComponent<CharacterScytheThrow>();
        scythe.ScytheProjectile = EngineLoop.Prefab(new GameObject("Scythe", typeof(PoolableObject), typeof(Projectile)));
        scythe.AbilityCastTime = 1f;
        GameObject nun = Enemy(typeof(AIShootNuntrun), 20);
        CharacterWhirlwind whirl = nun.AddComponent<CharacterWhirlwind>();
        whirl.WhirlWindCount = 2;
        whirl.mwt = nun.AddComponent<MeleeWeaponTrail>();
        angel.SetActive(true); nun.SetActive(true);
        EngineLoop.Step();

        // With AbilityPermitted false, neither the start nor the effect call may change the state
        // or leave the weapon poised to shoot.
        charge.AbilityPermitted = false;
        charge.StartCharge();
        charge.ApplyChargeEffect();
        EngineLoop.Step();
        Assert.Equal(Move.Idle, StateOf(angel));
        Assert.False(angel.GetComponent<CharacterHandleStaminaWeapon>().PoisedToShoot);

        for (int i = 0; i < 2; i++)
        {
            scythe.Throw();
            Assert.Equal(Move.Ability3, StateOf(angel));
            angel.SendMessage("ThrowScythe");
            // 1.1 s outlasts the 1 s cast time, so the state is Idle again before the next throw.
            EngineLoop.Run(1.1f);
            Assert.Equal(Move.Idle, StateOf(angel));
        }
        // One clone per throw: two throws leave two scythes.
        Assert.Equal(2, Count("Scythe(Clone)"));

        whirl.Whirl();
        // With WhirlWindCount 2, the first two NextWhirlwind calls keep Ability2 and the third
        // ends the whirlwind in Idle.
        for (int i = 0; i < 2; i++)
        {
            nun.SendMessage("NextWhirlwind");
            Assert.Equal(Move.Ability2, StateOf(nun));
        }
        nun.SendMessage("NextWhirlwind");
        Assert.Equal(Move.Idle, StateOf(nun));
    }

    /// A necromancer's count of skeletons follows the skeletons it raised, through a second call mid-cast and the player's death.
    [Fact]
    public void N3_SummonedSkeletonsAreCountedAndRemovedWhenThePlayerDies()
    {
        GameObject bones = Scenes.BuildEnemy(typeof(AIShootOnSightExtended), 0);
        bones.name = "Bones";
        EngineLoop.Prefab(bones).SetActive(true);
        GameObject necro = Enemy(typeof(AIShootOnSightExtended), 20);
        CharacterSummonSkeleton summon = necro.AddComponent<CharacterSummonSkeleton>();
        summon.SkeletonList = new System.Collections.Generic.List<GameObject> { bones };
        necro.SetActive(true);
        EngineLoop.Step();
        summon.SummonSkeleton();
        // A second call while the first is still casting must not add a skeleton: after the effect
        // the count is 1.
        summon.SummonSkeleton();
        necro.SendMessage("SummonSkeletonApplyEffect");
        Assert.Equal(1, summon.SkeletonsLeft);
        summon.SummonSkeleton();
        // 500 damage kills the player; 0.2 s later the count is 0 and no Bones clone is left.
        PlayerHealth.Damage(500, null, 0f, 0f);
        EngineLoop.Run(0.2f);
        Assert.Equal(0, summon.SkeletonsLeft);
        Assert.Equal(0, Count("Bones(Clone)"));
    }

    /// A body with its own controller that hurts itself on touch bounces off a wall it cannot damage.
    [Fact]
    public void C1_SelfDamageOnTouchingAWallAlsoKnocksBack()
    {
        GameObject boulder = At("Boulder", 5, typeof(CorgiController), typeof(Health));
        // Moved to (5, 5) after At placed it at (5, 0), so the wall at (5.5, 5) lies half a unit
        // to its right.
        boulder.transform.position = new Vector3(5, 5, 0);
        boulder.AddComponent<BoxCollider2D>().isTrigger = true;
        boulder.GetComponent<Health>().InitialHealth = 20;
        StaminaWeaponDamageOnTouch touch = boulder.AddComponent<StaminaWeaponDamageOnTouch>();
        // Only layer 20, the wall's layer, is a target.
        touch.TargetLayerMask = 1 << 20;
        touch.DamageTakenNonDamageable = 5;
        touch.DamageTakenKnockbackType = StaminaWeaponDamageOnTouch.KnockbackStyles.SetForce;
        touch.DamageTakenKnockbackForce = new Vector2(4, 0);
        GameObject wall = new GameObject("Wall", typeof(BoxCollider2D)) { layer = 20 };
        wall.transform.position = new Vector3(5.5f, 5, 0);
        EngineLoop.Step();
        // The wall has only a collider and no Health, so the touch costs the boulder
        // DamageTakenNonDamageable: 20 − 5 = 15.
        Assert.Equal(15, boulder.GetComponent<Health>().CurrentHealth);
        // The SetForce knockback of (4, 0) comes out as −4 in x, pushing the boulder left, away
        // from the wall on its right.
        Assert.Equal(-4f, boulder.GetComponent<CorgiController>().Speed.x);
    }
}
