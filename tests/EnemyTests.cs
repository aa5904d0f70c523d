/*
 * Tests enemies in two settings: a small world that World builds by hand, and the host's trial
 * scenes. Enemy takes a built enemy, adds its ability components by name and then, by reflection,
 * fills each empty public field with generated objects: damage areas from Area, spawnable prefabs
 * from Prefab, child components, a player-targeting mask, and non-zero damage, ability values and
 * durations. The enemy is activated only after that. The main theory seeds Random, steps until the
 * AI enters the expected state, sends the animation event and checks that ability's effect. The
 * other tests drive walkers, summons, death events and hazards through single steps and timed
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

/// <summary>Enemies (N1-N3): walking, shooting on sight and blocking, and each enemy type's own attack.</summary>
public class EnemyTests : TestScene
{
    /// <summary>
    /// The player's layer as a single bit; every damage trigger built here uses it as
    /// TargetLayerMask.
    /// </summary>
    static readonly LayerMask PlayerMask = 1 << Scenes.PlayerLayer;
    GameObject player;
    Health PlayerHealth => player.GetComponent<Health>();

    /// Managers, camera, ground and a plain player at x = 0.
    void World()
    {
        // A fresh level list and one object holding the managers; the weapon manager gets a single
        // default handler.
        new GlobalLevelList();
        var managers = new GameObject("Managers", typeof(LevelManager), typeof(GameManager), typeof(CollectedUpdateManager), typeof(GUIManager), typeof(GlobalWeaponManager));
        managers.GetComponent<GlobalWeaponManager>().Weapons = new List<WeaponHandler> { new WeaponHandler() };
        managers.GetComponent<GUIManager>().FloatingDamageText = EngineLoop.Prefab(new GameObject("FloatingText", typeof(TMPro.TextMeshPro)));
        // Tagged MainCamera so that code looking up the main camera finds this one.
        new GameObject("Main Camera", typeof(Camera), typeof(CameraShake)).tag = "MainCamera";
        // The ground is 200 wide and 1 high, centred at y -0.5, so its top surface is at y 0.
        var ground = new GameObject("Ground", typeof(BoxCollider2D)) { layer = Scenes.GroundLayer };
        ground.GetComponent<BoxCollider2D>().size = new Vector2(200, 1);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // The player's box is 1 by 2 and offset up by 1, so its feet rest at y 0 on the ground. It
        // is typed Player and carries the target component that boss abilities look for.
        player = new GameObject("Player", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(CorgiController), typeof(Character), typeof(Health), typeof(CharacterBossAbilityTarget)) { layer = Scenes.PlayerLayer };
        player.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        player.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1);
        player.GetComponent<CorgiController>().PlatformMask = 1 << Scenes.GroundLayer;
        player.GetComponent<Character>().CharacterType = Character.CharacterTypes.Player;
    }

    /// The host's enemy of the given AI type at x, with its abilities ("Fissure,Enrage" for CharacterFissure
    /// and CharacterEnrage); unset fields get stand-in objects as the scene would hold them.
    GameObject Enemy(Type ai, string abilities, float x)
    {
        // BuildEnemy places the enemy at x. The sword is set here because Fill leaves every field
        // of CharacterHandleStaminaWeapon untouched.
        var e = Scenes.BuildEnemy(ai, x);
        e.GetComponent<CharacterHandleStaminaWeapon>().SwordWeapon = EngineLoop.Prefab(new GameObject("Sword", typeof(StaminaMeleeWeapon))).GetComponent<StaminaMeleeWeapon>();
        foreach (var a in abilities.Split(',', StringSplitOptions.RemoveEmptyEntries))
            e.AddComponent(typeof(Character).Assembly.GetType("MoreMountains.CorgiEngine.Character" + a, true));
        // Every field is filled before SetActive(true), so the components start up with their
        // fields already set.
        foreach (var c in e.GetComponents<MonoBehaviour>()) Fill(c, e);
        e.SetActive(true);
        return e;
    }

    static void Fill(MonoBehaviour c, GameObject owner)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields already holding a live Unity object, Transform fields, references to AI
            // scripts and all of the weapon hand's fields keep their values. LayerMask, int and
            // float are value types, so the object test never skips them.
            if (f.GetValue(c) as UnityEngine.Object != null || f.FieldType == typeof(Transform) || typeof(AIShootOnSightExtended).IsAssignableFrom(f.FieldType) || c is CharacterHandleStaminaWeapon) continue;
            // Only a field named TargetLayerMask is aimed at the player; other masks keep their
            // values.
            if (f.FieldType == typeof(LayerMask) && f.Name == "TargetLayerMask") f.SetValue(c, PlayerMask);
            // An int or float field that is zero and named Damage…, Ability… or Duration becomes
            // 10 for damage and 1 otherwise, converted to the field's type; for example, a float
            // DamageCaused of 0 becomes 10f.
            if ((f.FieldType == typeof(int) || f.FieldType == typeof(float)) && (f.Name.StartsWith("Damage") || f.Name.StartsWith("Ability") || f.Name == "Duration") && Convert.ToSingle(f.GetValue(c)) == 0) f.SetValue(c, Convert.ChangeType(f.Name.StartsWith("Damage") ? 10 : 1, f.FieldType));
            // GameObject fields whose names contain Area get an inactive damage area on the owner;
            // any other becomes a prefab named after the field.
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, f.Name.Contains("Area") ? Area(owner, typeof(BoxCollider2D), f.Name, false) : Prefab(f.Name));
            else if (typeof(Collider2D).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(StaminaWeaponDamageOnTouch))
                f.SetValue(c, Area(owner, f.FieldType == typeof(CircleCollider2D) ? typeof(CircleCollider2D) : typeof(BoxCollider2D), f.Name, true).GetComponent(f.FieldType));
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Animator))
                f.SetValue(c, Scenes.Child(owner, f.Name).AddComponent(f.FieldType));
            else if (f.FieldType == typeof(List<GameObject>) && ((List<GameObject>)f.GetValue(c)).Count == 0 && !f.Name.Contains("Effects") && !f.Name.Contains("Drops") && !f.Name.Contains("Objects"))
                f.SetValue(c, new List<GameObject> { Prefab(f.Name + "A"), Prefab(f.Name + "B") });
        }
    }

    /// A damage area around the owner that hurts the player (a trigger with StaminaWeaponDamageOnTouch).
    static GameObject Area(GameObject owner, Type collider, string name, bool active)
    {
        var go = Scenes.Child(owner, name);
        go.SetActive(active);
        var col = (Collider2D)go.AddComponent(collider);
        col.isTrigger = true;
        // Either box or circle reaches 6 units on each side of the owner, enough to cover the
        // player at most of the test distances.
        if (col is BoxCollider2D box) box.size = new Vector2(12, 4); else ((CircleCollider2D)col).radius = 6;
        go.AddComponent<StaminaWeaponDamageOnTouch>().TargetLayerMask = PlayerMask;
        return go;
    }

    /// A spawnable stand-in: poolable projectile with a damage trigger; points named Left/Right sit at x = -12/12.
    static GameObject Prefab(string name)
    {
        // Each prefab is a poolable projectile with a trigger collider that damages the player.
        var go = new GameObject(name, typeof(BoxCollider2D), typeof(PoolableObject), typeof(Projectile), typeof(StaminaWeaponDamageOnTouch));
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<StaminaWeaponDamageOnTouch>().TargetLayerMask = PlayerMask;
        // "Right" is checked first, so a name containing both words goes to x 12; "Left" goes to
        // -12, and any other name to -6.
        go.transform.position = new Vector3(name.Contains("Right") ? 12 : name.Contains("Left") ? -12 : -6, 0, 0);
        // Names decide extra parts: a totem gets health and a totem handler, a ghoul a character,
        // health and ghoul handler, and a hook a Hotpoint child with HookHotpoint.
        if (name.Contains("Totem")) { go.AddComponent<Health>(); go.AddComponent<TotemHandler>(); }
        if (name.Contains("Ghoul")) { go.AddComponent<Character>(); go.AddComponent<Health>(); go.AddComponent<GhoulHandler>(); }
        if (name.Contains("Hook")) Scenes.Child(go, "Hotpoint").AddComponent<HookHotpoint>();
        // Every prefab gets an Fx child with DestorySelf.
        Scenes.Child(go, "Fx").AddComponent<DestorySelf>();
        return EngineLoop.Prefab(go);
    }

    /// <summary>
    /// A prefix match, so spawned copies whose names gain a suffix still count.
    /// </summary>
    bool Spawned(string name) => EngineLoop.Objects.Any(o => o.name.StartsWith(name));

    /// Each enemy type: the player stands dist units away; with Random seeded, the AI picks its attack
    /// (the ability puts the enemy in the given state), the animation event calls apply, and the
    /// ability does its own work: "+Name" spawned, "hurt" the player, "moved" the enemy, "-Child" turned off, or a flag set.
    [Theory]
    [InlineData(typeof(AIShootAssassin), "", 3f, 0, "Idle", "", "moved")]
    [InlineData(typeof(AIShootBanditRanged), "", 2f, 0, "Rolling", "", "moved")]
    [InlineData(typeof(AIShootBat), "WingBuffet,LifeDrain", 3f, 1, "Ability1", "ApplyBuffetEffect", "+Projectile")]
    [InlineData(typeof(AIShootCaptainMagpie), "RapidFire,ThrowBomb", 3f, 8, "Ability1", "FireProjectile", "+RapidFireProjectile")]
    [InlineData(typeof(AIShootCerberus), "CerberusFireball,Rampage,BreatheFire", 10f, 0, "Ability2", "ApplyFireball", "+FireballProjectile")]
    [InlineData(typeof(AIShootCyclops), "Enrage,Fissure,LaserSight", 3f, 1, "Ability4", "", "hurt")]
    [InlineData(typeof(AIShootDeathAngel), "ScytheThrow,AirborneSlam,SummonGhouls", 3f, 1, "Ability3", "ThrowScythe", "+ScytheProjectile")]
    [InlineData(typeof(AIShootDemonChampion), "WhirlwindSpin,ArrowRain,ShadowArmor", 3f, 0, "Ability2", "ArrowRainFall", "+ArrowRainPrefab")]
    [InlineData(typeof(AIShootDevil), "Hellfire,Stomp,Hook", 3f, 1, "Ability2", "HellfireApplyEffect", "hurt")]
    [InlineData(typeof(AIShootDuke), "", 3f, 0, "Idle", "", "moved")]
    [InlineData(typeof(AIShootGhost), "GhostDash", 3f, 0, "Ability4", "ApplyDash", "hurt")]
    [InlineData(typeof(AIShootGhoulFranken), "Enrage", 3f, 1, "Ability1", "ApplyEnrage", "Enraged")]
    [InlineData(typeof(AIShootGhoulLava), "GoblinMeteor", 3f, 1, "Ability3", "ApplyMeteor", "+Meteor")]
    [InlineData(typeof(AIShootGoblinArcher), "KnockbackShot,PowerShot", 3f, 1, "Ability3", "ApplyKnockbackShot", "+ShockwaveProjectile")]
    [InlineData(typeof(AIShootGoblinShaman), "SummonCritter,AcidRain", 3f, 1, "Ability2", "SummonCritterApplyEffect", "+Critter")]
    [InlineData(typeof(AIShootGoblinShielder), "Block", 3f, 0, "Blocking", "", "")]
    [InlineData(typeof(AIShootHomingMob), "", 3f, 0, "Idle", "", "+Projectile")]
    [InlineData(typeof(AIShootIronClad), "WhirlwindSpin,SkeletonSwing", 2f, 1, "Ability1", "ApplyStrike", "hurt")]
    [InlineData(typeof(AIShootJuggernaut), "Enrage,JuggernautCharge,Fissure,Eruption", 2f, 1, "Ability2", "ApplyFissureEffect", "+FissurePrefab")]
    [InlineData(typeof(AIShootKillerWorms), "WormActivate,Hook,LightningStrike", 3f, 0, "Ability3", "ApplyUnburrow", "IsActive")]
    [InlineData(typeof(AIShootLich), "FrozenTomb,FlashFreeze,FrostArmor", 4f, 1, "Ability1", "ApplyFrozenTombEffect", "+IceCrystal")]
    [InlineData(typeof(AIShootLich2), "FrozenTomb,FlashFreeze,ArrowRain", 4f, 1, "Ability4", "ApplyFFEffect", "+FlashFreezePrefab")]
    [InlineData(typeof(AIShootMagrath), "MagrathAoe,KnockbackShot", 3f, 0, "Ability5", "ApplyAoe", "hurt")]
    [InlineData(typeof(AIShootNecromancer), "SummonSkeleton", 3f, 0, "Ability5", "SummonSkeletonApplyEffect", "+Skeleton")]
    [InlineData(typeof(AIShootNuntrun), "Enrage,Whirlwind,Cleave", -0.5f, 0, "Ability2", "ApplyWhirlEffect", "hurt")]
    [InlineData(typeof(AIShootOnSightSlowingMobs), "", 3f, 0, "Attacking", "Kill", "-SlowingArea")]
    [InlineData(typeof(AIShootOnSightGolems), "Fissure", 2f, 0, "Ability2", "ApplyFissureEffect", "+FissurePrefab")]
    [InlineData(typeof(AIShootOrcHammer), "Hook,SummonOrcTotem,Fissure,LightningStrike", 3f, 1, "Ability3", "SummonTotemApplyEffect", "TotemAlive")]
    [InlineData(typeof(AIShootOverlord), "KnockbackShot,SpearPrison,SkeletonSwing,ArrowRain", 3f, 8, "Ability4", "ApplyPrison", "+PrisonPrefab")]
    [InlineData(typeof(AIShootRagnaros), "SubmergePlatform,BreatheFire", 3f, 1, "Ability1", "ApplyStrike", "hurt")]
    [InlineData(typeof(AIShootRockLord), "", 8f, 0, "Rolling", "", "moved")]
    [InlineData(typeof(AIShootShocker), "", 3f, 0, "Idle", "", "hurt")]
    [InlineData(typeof(AIShootSilana), "BansheeScream,SpiritStorm,LightningStrike", 5f, 0, "Ability2", "ApplySpiritStorm", "+SpiritStormContainer")]
    [InlineData(typeof(AIShootSkeleton2Hand), "SkeletonSwing", 2f, 1, "Ability1", "ApplyStrike", "hurt")]
    [InlineData(typeof(AIShootSkeletonArcher), "KnockbackShot,ArrowRain,PowerShot", 3f, 0, "Ability1", "ApplyPowerShotEffect", "+PowerShotProjectile")]
    [InlineData(typeof(AIShootSkeletonArcherBoss), "KnockbackShot,ArrowRain,PowerShot", 3f, 2, "Ability2", "ArrowRainFall", "+ArrowRainPrefab")]
    [InlineData(typeof(AIShootSkeletonHook), "Hook,SummonOrcTotem", 6f, 0, "Ability4", "HookApplyEffect", "+HookPrefab")]
    [InlineData(typeof(AIShootSkeletonPoisonCaster), "AcidRain", 3f, 0, "Ability4", "AcidRainApplyEffectAtPlayer", "hurt")]
    [InlineData(typeof(AIShootSkeletonReanimator), "SummonSkeleton,AcidRain", 3f, 0, "Ability4", "AcidRainApplyEffect", "+AcidRainPrefab")]
    [InlineData(typeof(AIShootSkeletonSpear), "", 9.5f, 0, "Rolling", "", "moved")]
    [InlineData(typeof(AIShootSnakeBoss), "BreatheFire,Charge", 3f, 1, "Ability1", "ApplyStrike", "hurt")]
    [InlineData(typeof(AIShootSpiderMelee), "", 6f, 0, "Rolling", "", "moved")]
    [InlineData(typeof(AIShootSpiderQueen), "SpiderDash,WormTeleport,ThrowBomb,SummonCritter", 3f, 1, "Ability1", "EndBurrow", "moved")]
    [InlineData(typeof(AIShootSpiderQueenCharger), "", 3f, 0, "Attacking", "XPowerAttack", "hurt")]
    [InlineData(typeof(AIShootSpiderQueenMob), "WebShot,LightningStrike", 3f, 1, "Ability3", "ApplyWebShot", "+WebShotProjectile")]
    [InlineData(typeof(AIShootSpiderRanged), "WebShot,LeapAttack", 2f, 0, "Ability3", "ApplyWebShot", "+WebShotProjectile")]
    [InlineData(typeof(AIShootSwordMob), "SwordMobShot", 3f, 0, "Ability3", "ApplySwordShot", "+Projectile")]
    [InlineData(typeof(AIShootTauren), "SummonTotem,Shockwave,Fissure", 3f, 0, "Ability3", "SummonTotemApplyEffect", "Invulnerable")]
    [InlineData(typeof(AIShootTeleporter), "", 3f, 0, "Idle", "", "moved")]
    [InlineData(typeof(AIShootUndeadWarrior), "SkeletonSwing", 2f, 0, "Ability1", "ApplyStrike", "hurt")]
    [InlineData(typeof(AIShootVilana), "BansheeScream,LifeDrain,SummonSkeleton", 2f, 0, "Ability3", "ApplyBansheeScream", "hurt")]
    [InlineData(typeof(AIShootWhirlwindMob), "WhirlwindSpin", 2f, 0, "Ability4", "ApplyWhirl", "hurt")]
    [InlineData(typeof(AIShootWitchBoss), "ShadowArmor,BlinkStrike,KnockbackShot", 3f, 1, "Ability1", "ShadowArmorApplyEffect", "isActive")]
    [InlineData(typeof(AIShootWormBoss), "PoisonBarrage,ThrowBomb,WormTeleport", 3f, 0, "Ability2", "SpawnBarrageProjectile", "+BarrageProjectile")]
    public void EachEnemyTypeAttacksWithItsOwnAbility(Type ai, string abilities, float dist, int seed, string state, string apply, string effect)
    {
        // World puts the player at x 0, so dist is also the enemy's distance from the player;
        // seeding Random before the enemy is built makes its choice of attack repeat from run to
        // run.
        World();
        UnityEngine.Random.InitState(seed);
        var e = Enemy(ai, abilities, dist);
        Tune(e.GetComponent<AIShootOnSightExtended>());
        var states = e.GetComponent<Character>().MovementState;
        // The loop always steps at least once, because i is 1 on the first check; so an expected
        // state the enemy already holds, such as Idle, is still checked after a frame. It stops
        // after 300 steps, and the next assert then reports the state reached.
        for (int i = 0; i++ < 300 && (i == 1 || states.CurrentState.ToString() != state);) EngineLoop.Step();
        Assert.Equal(state, states.CurrentState.ToString());
        // Health is read before the event, so "hurt" means damage taken after it.
        float health = PlayerHealth.CurrentHealth;
        // An empty apply leaves the effect to the AI's own update.
        if (apply != "") e.SendMessage(apply);
        // 1.2 s gives spawned projectiles and areas time to reach and act on the player.
        EngineLoop.Run(1.2f);
        // "moved" compares against dist, the x BuildEnemy placed the enemy at.
        if (effect.StartsWith("+")) Assert.True(Spawned(effect.Substring(1)), effect);
        else if (effect == "hurt") Assert.True(PlayerHealth.CurrentHealth < health);
        else if (effect == "moved") Assert.NotEqual(dist, e.transform.position.x);
        else if (effect.StartsWith("-")) Assert.False(e.transform.Find(effect.Substring(1)).gameObject.activeSelf);
        else if (effect != "") Assert.True(e.GetComponents<MonoBehaviour>().Any(c => (c.GetType().GetField(effect)?.GetValue(c) ?? c.GetType().GetProperty(effect)?.GetValue(c)) is true), effect);
    }

    /// Settings a scene gives each type so that its attack comes up.
    void Tune(AIShootOnSightExtended shoot)
    {
        // Health is fetched for the cases that lower InitialHealth or change the destruction
        // delay.
        var h = shoot.GetComponent<Health>();
        // Cases are matched in order by runtime type; types with no case keep the values Enemy
        // gave them.
        switch (shoot)
        {
            case AIShootBanditRanged: shoot.gameObject.AddComponent<StaminaProjectileWeapon>(); break;
            case AIShootAssassin a: a.DoesntBlinkToChase = true; a.ChanceForBlink = 100; break;
            case AIShootCaptainMagpie m: m.DukeIsDead = true; break;
            case AIShootDevil: h.InitialHealth = 20; break;
            // Duke gets a Magpie built at x 20 that is already cannon shooting.
            case AIShootDuke d: d.CptMagpie = Scenes.BuildEnemy(typeof(AIShootCaptainMagpie), 20f).GetComponent<AIShootCaptainMagpie>(); d.CptMagpie.CannonShooting = true; break;
            case AIShootGhoulFranken: h.InitialHealth = 25; break;
            case AIShootHomingMob hm: hm.SpecialSight = true; break;
            case AIShootMagrath m: m.TimeToMiniAoe = 0; break;
            // The necromancer is capped at one skeleton and given one to summon.
            case AIShootNecromancer n: n.maxSkeletons = 1; SkeletonList(n); break;
            case AIShootNuntrun n: n.WhirlwindEvery = 0; break;
            case AIShootSpiderMelee m: m.ShootDistance = 2; break;
            case AIShootOnSightGolems g: g.UsesFissure = true; break;
            // The slowing area starts on, and DelayBeforeDestruction 5 keeps the mob in the scene
            // after its death, so the check can find SlowingArea turned off.
            case AIShootOnSightSlowingMobs m: m.SlowingArea.SetActive(true); h.DelayBeforeDestruction = 5; break;
            case AIShootRagnaros r: r.SpecialSight = true; r.BarrageEvery = 99; break;
            // The player is put into Attacking so the shielder has a swing to block.
            case AIShootGoblinShielder s: s.canBlock = true; player.GetComponent<Character>().MovementState.ChangeState(CharacterStates.MovementStates.Attacking); break;
            case AIShootSilana s: s.SpiritStormEvery = 0; s.ChanceForBlink = 0; break;
            case AIShootSkeletonReanimator r: SkeletonList(r); break;
            case AIShootTauren t: t.TotemEvery = 0; break;
            case AIShootUndeadWarrior u: u.UsesSwing = true; break;
            case AIShootVilana v: v.TimeUntilScream = 0; break;
            case AIShootWormBoss w: w.BarrageEvery = 0; break;
        }
    }

    void SkeletonList(AIShootOnSightExtended owner)
    {
        // A sword mob built at x 0, renamed "Skeleton" and registered as a prefab, so summoned
        // copies match the "+Skeleton" check.
        var skeleton = Enemy(typeof(AIShootSwordMob), "SwordMobShot", 0);
        skeleton.name = "Skeleton";
        owner.GetComponent<CharacterSummonSkeleton>().SkeletonList = new List<GameObject> { EngineLoop.Prefab(skeleton) };
    }

    /// N1: patrols between its limits, then walks to the player on sight, stops in range and shows "!".
    [Fact]
    public void WalkerPatrolsThenChasesThePlayerOnSight()
    {
        World();
        UnityEngine.Random.InitState(1);
        var e = Enemy(typeof(AIShootOnSightExtended), "", 20f);
        // Patrol limits of -2 and 2 around the start at x 20; over 240 frames the walker must
        // reach close to 18 and 22.
        e.GetComponent<AIWalkExtended>().PatrolDistance = new Vector2(-2, 2);
        e.GetComponent<AIShootOnSightExtended>().ShootDistance = 2;
        float min = 20, max = 20;
        for (int i = 0; i < 240; i++) { EngineLoop.Step(); min = Mathf.Min(min, e.transform.position.x); max = Mathf.Max(max, e.transform.position.x); }
        Assert.InRange(min, 17.5f, 18.5f);
        Assert.InRange(max, 21.5f, 22.5f);
        // With the player moved to x 12, the walker closes in and stops between 13 and 15, inside
        // ShootDistance 2, and shows a "!" text.
        player.transform.position = new Vector3(12, 0, 0);
        EngineLoop.Run(3);
        Assert.InRange(e.transform.position.x, 13f, 15f);
        Assert.Contains(EngineLoop.Objects, o => o.GetComponent<TMPro.TextMeshPro>()?.text == "!");
        e.SendMessage("FinishAttack");
        var walk = e.GetComponent<AIWalkExtended>();
        // A 3-unit walk command from its current x while the player moves far away to x -10;
        // within 3 s the command has ended.
        walk.HasWalkCommand = true; walk.WalkCommandDistance = 3; walk.WalkCommandStartingX = e.transform.position.x;
        player.transform.position = new Vector3(-10, 0, 0);
        EngineLoop.Run(3);
        Assert.False(walk.HasWalkCommand);
    }

    /// N1: a walk command that ends at a wall leaves the enemy at its walking speed; placed after it is spawned
    /// (as a summoner places its skeleton), it comes back to that place when it revives; switched off and on
    /// again, it walks to the player and attacks as before.
    [Fact]
    public void WalkerStopsItsCommandAtAWallRevivesWhereItStartedAndResumesAfterASwitchOff()
    {
        World();
        UnityEngine.Random.InitState(1);
        var e = Enemy(typeof(AIShootOnSightExtended), "", 30f);
        // Built at 30 and moved to 20 after spawning; revival must bring it back to 20, not 30.
        e.transform.position = new Vector3(20, 0, 0);
        var wall = new GameObject("Wall", typeof(BoxCollider2D)) { layer = Scenes.GroundLayer };
        wall.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
        // The wall spans x 16.5 to 17.5 and y 0 to 4, only 2.5 to 3.5 units from the start and so
        // well within the 10-unit command.
        wall.transform.position = new Vector3(17, 2, 0);
        var walk = e.GetComponent<AIWalkExtended>();
        var move = e.GetComponent<CharacterHorizontalMovement>();
        // One step before the command lets the enemy settle first.
        EngineLoop.Step();
        walk.HasWalkCommand = true; walk.WalkCommandDistance = 10; walk.WalkCommandStartingX = 20;
        EngineLoop.Run(1);
        // Within 1 s the blocked command is dropped and MovementSpeed is back to WalkSpeed.
        Assert.False(walk.HasWalkCommand);
        Assert.Equal(move.WalkSpeed, move.MovementSpeed);
        e.GetComponent<Health>().Revive();
        Assert.Equal(20f, e.transform.position.x);
        // FinishFreshRevive ends the revive state, as the animation event would.
        e.SendMessage("FinishFreshRevive");
        UnityEngine.Object.Destroy(wall);
        e.GetComponent<AIShootOnSightExtended>().ShootDistance = 2;
        // Off for one step and on again, with the wall gone and the player at 12, the walker must
        // stop between 13 and 15 and enter Attacking at least once in 240 frames.
        e.SetActive(false);
        EngineLoop.Step();
        e.SetActive(true);
        player.transform.position = new Vector3(12, 0, 0);
        bool attacked = false;
        for (int i = 0; i < 240; i++) { EngineLoop.Step(); attacked |= e.GetComponent<Character>().MovementState.CurrentState == CharacterStates.MovementStates.Attacking; }
        Assert.InRange(e.transform.position.x, 13f, 15f);
        Assert.True(attacked);
    }

    /// A teleporter's blast hurts the player after its wind-up, but not when the teleporter died during the wind-up.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TeleporterBlastsOnlyWhileAlive(bool dies)
    {
        World();
        var e = Enemy(typeof(AIShootTeleporter), "", 3f);
        // DelayBeforeDestruction 5 keeps a killed teleporter in the scene, so the outcome depends
        // on its death and not on its removal.
        e.GetComponent<Health>().DelayBeforeDestruction = 5;
        EngineLoop.Run(0.5f);
        if (dies) e.GetComponent<Health>().Kill();
        EngineLoop.Run(2);
        // Full health is expected exactly when the teleporter was killed 0.5 s into its wind-up.
        Assert.Equal(dies, PlayerHealth.CurrentHealth == PlayerHealth.ModifiedMaximumHealth);
    }

    /// A ranged bandit's lowered shot plays the low-shot animation and its level shot does not.
    [Fact]
    public void BanditPlaysTheLowShotForItsLoweredShotOnly()
    {
        World();
        UnityEngine.Random.InitState(1);
        var e = Enemy(typeof(AIShootBanditRanged), "", 5f);
        var pistol = e.AddComponent<StaminaProjectileWeapon>();
        var animator = e.GetComponent<Animator>();
        // The bandit sets LowShot, so the parameter has to exist on the animator.
        animator.AddParameter("LowShot", AnimatorControllerParameterType.Bool);
        int changes = 0;
        // Runs until frame 600; was holds the previous frame's value of low and is updated after
        // each pass.
        for (bool low = false, was = false; Time.frameCount < 600; was = low)
        {
            EngineLoop.Step();
            // A lowered shot has a negative spawn offset y, and the animator's LowShot must match
            // it on every frame.
            low = pistol.ProjectileSpawnOffset.y < 0;
            Assert.Equal(low, animator.GetBool("LowShot"));
            if (low != was) changes++;
        }
        // At least two changes means at least one lowered shot followed by a return to level.
        Assert.True(changes >= 2);
    }

    /// Captain Magpie hit past two health thresholds while her attack cools down calls a barrage for each:
    /// the second once Duke, hurt below his own threshold, has sent her back.
    [Fact]
    public void MagpieCallsABarrageForEachThresholdCrossed()
    {
        World();
        UnityEngine.Random.InitState(8);
        var magpie = Enemy(typeof(AIShootCaptainMagpie), "RapidFire,ThrowBomb", 3f).GetComponent<AIShootCaptainMagpie>();
        var duke = Enemy(typeof(AIShootDuke), "", 6f).GetComponent<AIShootDuke>();
        magpie.Duke = duke; duke.CptMagpie = magpie;
        duke.GetComponent<CharacterHandleStaminaWeapon>().BowWeapon = EngineLoop.Prefab(new GameObject("Pistol")).AddComponent<StaminaProjectileWeapon>();
        Health health = magpie.GetComponent<Health>(), dukeHealth = duke.GetComponent<Health>();
        // Steps until done returns true or 600 steps pass, whichever comes first.
        void RunUntil(Func<bool> done) { for (int i = 0; i++ < 600 && !done();) EngineLoop.Step(); }
        RunUntil(() => magpie._attackCooldownLeft > 0);
        // The two hits land in consecutive frames while her attack is cooling down, crossing two
        // thresholds; she must then start cannon shooting.
        health.Damage(30, player, 0, 0);
        EngineLoop.Step();
        health.Damage(25, player, 0, 0);
        RunUntil(() => magpie.CannonShooting);
        Assert.True(magpie.CannonShooting);
        // Once Duke can be hurt, 40 damage takes him below his threshold, which sends Magpie out
        // of cannon shooting; the second barrage then has to start.
        RunUntil(() => !dukeHealth.Invulnerable);
        dukeHealth.Damage(40, player, 0, 0);
        RunUntil(() => !magpie.CannonShooting);
        Assert.False(magpie.CannonShooting);
        RunUntil(() => magpie.CannonShooting);
        Assert.True(magpie.CannonShooting);
    }

    /// N2 in the trial scene: the skeleton walks up to the player and its sword strikes; it blocks the player's
    /// swing, takes the next one as the dummy does (conviction, floating damage) and counts as a skeleton kill.
    [Fact]
    public void TrialSkeletonStrikesBlocksTakesHitsAndCountsItsKill()
    {
        CollectedUpdateManager.Instance = null;
        Scenes.BuildTrial(Scenes.TrialNames[1]);
        // Removing the training dummy leaves the player's swings to the skeleton.
        UnityEngine.Object.Destroy(GameObject.Find("TrainingDummy"));
        var skeleton = GameObject.Find("Skeleton").GetComponent<Character>();
        var hero = GameObject.Find("Player").GetComponent<Character>();
        Health health = skeleton.GetComponent<Health>();
        // In 4.5 s the skeleton walks to between x 2 and 3 and strikes the player at least once.
        EngineLoop.Run(4.5f);
        Assert.InRange(skeleton.transform.position.x, 2f, 3f);
        Assert.True(hero.GetComponent<Health>().CurrentHealth < hero.GetComponent<Health>().ModifiedMaximumHealth);
        EngineLoop.Run(0.5f);
        // The player's first swing is blocked: the skeleton is Blocking, and 2 s later its health
        // is still 100.
        Tap(KeyCode.J);
        Assert.Equal(CharacterStates.MovementStates.Blocking, skeleton.MovementState.CurrentState);
        EngineLoop.Run(2f);
        Assert.Equal(100, health.CurrentHealth);
        // Goto places the hero 1.5 units left of the skeleton before the next swing.
        Goto(hero, skeleton.transform.position.x - 1.5f);
        Tap(KeyCode.J);
        EngineLoop.Run(0.5f);
        // This swing lands for 20, grants 10 conviction and shows a floating "20", as a hit on the
        // dummy does.
        Assert.Equal(80, health.CurrentHealth);
        Assert.Equal(10, hero.GetComponent<CharacterHandleStaminaWeapon>().Conviction);
        Assert.Contains(EngineLoop.Objects, o => o.GetComponent<TMPro.TextMeshPro>()?.text == "20");
        health.Kill();
        // Killing it adds one to the Skeleton entry of the kill counts.
        Assert.Equal(1, GlobalLevelList.Instance.Kills[Monster.Skeleton]);
    }

    /// N3 in the trial scene: a spider rolls in, stops where its roll ends and strikes the player without the roll's force.
    [Fact]
    public void RollingSpiderStopsWhereItsRollEndsAndStrikes()
    {
        Character hero = Trial();
        // An empty WeaponHandler is added for the spider's hand to use.
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler());
        GameObject spider = Scenes.BuildEnemy(typeof(AIShootSpiderMelee), 6f);
        spider.GetComponent<AIShootSpiderMelee>().ShootDistance = 2;
        spider.GetComponent<Animator>().AddParameter("Attacking", AnimatorControllerParameterType.Bool);
        // PlayerAnimationEvents passes the spider's animation events on, and the spider is
        // activated only after its setup.
        spider.AddComponent<PlayerAnimationEvents>();
        spider.SetActive(true);
        EngineLoop.Run(1.5f);
        // After 1.5 s the spider has stopped between x 1.9 and 3 and hurt the player.
        Assert.InRange(spider.transform.position.x, 1.9f, 3f);
        Assert.True(hero.GetComponent<Health>().CurrentHealth < 100);
    }

    /// N3 helpers: summoned ghouls, skeletons and totems tell their summoner when they die.
    [Fact]
    public void SummonsTellTheirSummonerWhenTheyDie()
    {
        World();
        var e = Enemy(typeof(AIShootDeathAngel), "SummonGhouls,SummonSkeleton,SummonTotem", 3f);
        // The AI script is disabled, so only the messages below summon anything.
        e.GetComponent<AIShootDeathAngel>().enabled = false;
        EngineLoop.Step();
        e.SendMessage("SummonGhoulApplyEffect");
        e.SendMessage("SummonTotemApplyEffect");
        var ghouls = e.GetComponent<CharacterSummonGhouls>();
        var totem = e.GetComponent<CharacterSummonTotem>();
        var skeletons = e.GetComponent<CharacterSummonSkeleton>();
        // The skeleton is built by hand with its owner set, and SkeletonsLeft is set to 1 to count
        // it.
        var skeleton = new GameObject("Skeleton", typeof(Character), typeof(Health), typeof(NecroSummonHandler));
        skeleton.GetComponent<NecroSummonHandler>().Owner = skeletons;
        skeletons.SkeletonsLeft = 1;
        // GhoulsLeft of 2 matches the two-entry lists Fill builds, and the living totem makes the
        // summoner invulnerable.
        Assert.Equal(2, ghouls.GhoulsLeft);
        Assert.True(totem.TotemAlive && e.GetComponent<Health>().Invulnerable);
        // A totem lifetime of 0.5 s lets it expire within the 2 s run.
        UnityEngine.Object.FindObjectOfType<TotemHandler>().LifeTime = 0.5f;
        foreach (var g in UnityEngine.Object.FindObjectsOfType<GhoulHandler>()) g.GetComponent<Health>().Kill();
        skeleton.GetComponent<Health>().Kill();
        EngineLoop.Run(2);
        Assert.Equal(0, ghouls.GhoulsLeft);
        Assert.Equal(0, skeletons.SkeletonsLeft);
        // Every summon has reported back: both counts are 0, the totem and ghoul flags are off and
        // the summoner can be hurt again.
        Assert.False(totem.TotemAlive || ghouls.HasGhouls || e.GetComponent<Health>().Invulnerable);
    }

    /// N3 helpers: a boss's death drops its loot, shows its objects and hides the boss bar once; a slime splits.
    [Fact]
    public void DeathEventsFireOnceAndSlimesSplit()
    {
        World();
        // The boss bar starts at alpha 1, and the boss's death must hide it.
        var hud = new GameObject("BossHUD", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        hud.alpha = 1;
        GUIManager.Instance.BossHUD = hud;
        var hidden = new GameObject("Door");
        hidden.SetActive(false);
        // A boss slime with both death components; MobToDespawn is the slime itself, so splitting
        // removes it.
        var boss = new GameObject("Slime", typeof(Character), typeof(Health), typeof(OnDeathEvents), typeof(OnSlimeDeath));
        boss.GetComponent<Health>().IsBoss = true;
        var events = boss.GetComponent<OnDeathEvents>();
        events.Drops = new List<GameObject> { Prefab("Loot") };
        events.EnableObjects = new List<GameObject> { hidden };
        events.UnlockAchiemevent = "";
        boss.GetComponent<OnSlimeDeath>().MobToSpawn = Prefab("SmallSlime");
        boss.GetComponent<OnSlimeDeath>().MobToDespawn = boss;
        // A step with no death must not drop loot.
        EngineLoop.Step();
        Assert.False(Spawned("Loot"));
        boss.GetComponent<Health>().Kill();
        EngineLoop.Run(0.5f);
        // Exactly one Loot object appears, so the drop happens only once.
        Assert.Single(EngineLoop.Objects, o => o.name.StartsWith("Loot"));
        // The door is shown, a small slime is spawned, the boss is gone and OnDeathEvents has
        // disabled itself.
        Assert.True(hidden.activeSelf && Spawned("SmallSlime") && !boss.activeSelf && !events.enabled);
        Assert.Equal(0, hud.alpha);
    }

    /// An ice crystal freezes a player who walks in (and breaks), but not one rolling through.
    [Fact]
    public void IceCrystalFreezesAWalkingPlayerOnly()
    {
        World();
        GUIManager.Instance.FrozenDecal = new GameObject("Frozen");
        GUIManager.Instance.FrozenDecal.SetActive(false);
        // Each crystal is a trigger with ImpactStun and IceCrystalHandler placed at the origin,
        // where the player stands.
        GameObject Crystal() { var c = new GameObject("Crystal", typeof(BoxCollider2D), typeof(ImpactStun), typeof(IceCrystalHandler)); c.GetComponent<BoxCollider2D>().isTrigger = true; return c; }
        EngineLoop.Step();
        // The first crystal appears while the player rolls, the second after the player is back in
        // Idle.
        player.GetComponent<Character>().MovementState.ChangeState(CharacterStates.MovementStates.Rolling);
        var rolled = Crystal();
        EngineLoop.Step();
        player.GetComponent<Character>().MovementState.ChangeState(CharacterStates.MovementStates.Idle);
        var hit = Crystal();
        EngineLoop.Step();
        // A destroyed Unity object compares equal to null: the crystal rolled through survives,
        // the one met while Idle breaks, and the frozen decal shows.
        Assert.True(rolled != null && hit == null && GUIManager.Instance.FrozenDecal.activeSelf);
    }

    /// The ghoul demo controller walks on the axes and fires the animator's triggers from keys.
    [Fact]
    public void GhoulControllerWalksAndAnimatesFromInput()
    {
        World();
        // A 3D CharacterController moves this ghoul, and controler links it to the controller
        // script.
        var ghoul = new GameObject("Ghoul", typeof(Animator), typeof(CharacterController), typeof(GhoulAnimationController));
        ghoul.transform.position = new Vector3(5, 0, 0);
        ghoul.GetComponent<Animator>().AddParameter("Walk", AnimatorControllerParameterType.Trigger);
        ghoul.GetComponent<GhoulAnimationController>().controler = ghoul.GetComponent<CharacterController>();
        // Horizontal input of 1 for 0.5 s must carry the ghoul past x 5.5 without dropping below y
        // 0, and the Walk trigger must be set.
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Run(0.5f);
        Press(KeyCode.Q);
        Assert.True(ghoul.transform.position.x > 5.5f && ghoul.transform.position.y > -0.01f);
        Assert.True(ghoul.GetComponent<Animator>().GetBool("Walk"));
    }
}
