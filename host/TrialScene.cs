// A trial scene: managers, HUD, camera, ground, the player with its weapon hand and abilities, and a
// training dummy; the level's objects and enemies come from TrialScene.Level.cs and TrialScene.Enemies.cs.
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer: GroundLayer 8 gives 256, PlayerLayer 9 gives 512 and
    /// EnemyLayer 13 gives 8192. Controllers treat only GroundLayer as platforms, the player's
    /// weapons and abilities aim at EnemyLayer, and the enemies' weapons aim at PlayerLayer.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 13;

    /// <summary>Implemented in host/TrialScene.Level.cs.</summary>
    static partial void AddLevelObjects(string name, GameObject player);
    /// <summary>Implemented in host/TrialScene.Enemies.cs.</summary>
    static partial void AddEnemies(string name, GameObject player);

    /// <summary>The animator parameters the player's controller declares.</summary>
    static readonly string[] PlayerBools =
    {
        "Idle", "Attacking", "WeaponInUse", "WeaponStop", "Combo1", "Combo2", "SecondaryAttack", "Rolling", "Blocking",
        "Walking", "InspiringPrayer", "HealingPrayer", "ShieldSlam", "Smite", "UseScroll", "UseScrollLightbolt", "UseAmulet",
        "FreshRevive", "Frozen",
    };

    public static void BuildTrial(string name)
    {
        // The base must come first. The level step reads GUIManager.Instance made in BuildHud, and
        // the enemy step reads GlobalWeaponManager.Instance made with the managers.
        GameObject player = BuildTrialBase();
        AddLevelObjects(name, player);
        AddEnemies(name, player);
    }

    /// <summary>What every trial holds: managers, camera, ground, HUD, the player (returned) and a training dummy at x = 1.5.</summary>
    public static GameObject BuildTrialBase()
    {
        // A GlobalLevelList is constructed only while Instance is null. Building another trial or
        // an ending afterwards reuses the one that already exists.
        if (GlobalLevelList.Instance == null) new GlobalLevelList();
        GameObject managers = new GameObject("Managers", typeof(LevelManager), typeof(InputManager),
            typeof(CollectedUpdateManager), typeof(GlobalWeaponManager));
        new GameObject("GameManager", typeof(GameManager));
        // The camera is tagged MainCamera so Camera.main finds it. At z = -10 it looks along +z
        // toward the z = 0 plane where everything stands.
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraShake), typeof(CameraController)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 2, -10);

        // The ground is 200 wide and 1 high, centred at y = -0.5. It spans x -100 to 100 with its
        // top at y = 0, the height where StandingBox feet rest.
        GameObject ground = new GameObject("Ground", typeof(BoxCollider2D)) { layer = GroundLayer };
        ground.GetComponent<BoxCollider2D>().size = new Vector2(200, 1);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        GameObject player = BuildPlayer();
        BuildHud();
        // The dummy is on EnemyLayer so the player's weapons and abilities hit it. It has 100000
        // maximum and initial health but no controller or AI, so it just stands at x = 1.5.
        GameObject dummy = new GameObject("TrainingDummy") { layer = EnemyLayer };
        dummy.transform.position = new Vector3(1.5f, 0, 0);
        StandingBox(dummy, 1, 2);
        dummy.AddComponent<Character>();
        CollectiveHealth dummyHealth = dummy.AddComponent<CollectiveHealth>();
        dummyHealth.IsManager = true;
        dummyHealth.MaximumHealth = dummyHealth.InitialHealth = 100000;
        dummy.AddComponent<CharacterConvictionAbilityTarget>();
        dummy.AddComponent<TrainingDummy>();
        return player;
    }

    /// <summary>A box collider w by h standing on the object's position (its feet).</summary>
    static BoxCollider2D StandingBox(GameObject go, float w, float h)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // The offset of h/2 puts the box's bottom edge at the object's y. For example, h = 2 gives
        // offset 1 and a box from y 0 to 2.
        box.size = new Vector2(w, h); box.offset = new Vector2(0, h / 2);
        return box;
    }

    /// <summary>The player at x = 0 facing right: sword, hammer and book in the weapon hand, and its abilities.</summary>
    public static GameObject BuildPlayer()
    {
        GameObject player = new GameObject("Player") { layer = PlayerLayer, tag = "Player" };
        // The player stays inactive while its components are added and configured, and is only
        // activated at the end. That way Unity runs their Awake and OnEnable with all fields set.
        player.SetActive(false);
        StandingBox(player, 1, 2);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CorgiController>().PlatformMask = 1 << GroundLayer;
        Animator animator = player.AddComponent<Animator>();
        // Every name in PlayerBools becomes a bool parameter, since PlayerAnimationEvents reads
        // them with GetBool. The ending adds IdleEndgame and GettingUp on top of these.
        foreach (string b in PlayerBools) animator.AddParameter(b, AnimatorControllerParameterType.Bool);
        player.AddComponent<Character>().CharacterType = Character.CharacterTypes.Player;
        player.GetComponent<Character>().PlayerID = "Player1";
        CollectiveHealth health = player.AddComponent<CollectiveHealth>();
        health.IsManager = true;
        player.AddComponent<CharacterHorizontalMovement>();
        CharacterHandleStaminaWeapon hand = player.AddComponent<CharacterHandleStaminaWeapon>();
        // Sword 20, hammer 35 and book 15 damage. Only the hammer has a secondary attack.
        hand.SwordWeapon = WeaponPrefab("Sword", WeaponTypes.Sword, 20, false);
        hand.HammerWeapon = WeaponPrefab("Hammer", WeaponTypes.Hammer, 35, true);
        hand.BookWeapon = WeaponPrefab("Book", WeaponTypes.Book, 15, false);
        player.AddComponent<CharacterRoll>();
        player.AddComponent<CharacterBlock>().BlockEffect = Child(player, "BlockEffect");
        CharacterWeaponSwap swap = player.AddComponent<CharacterWeaponSwap>();
        swap.Sword = Child(player, "SwordModel"); swap.Shield = Child(player, "ShieldModel");
        swap.Hammer = Child(player, "HammerModel"); swap.Mace = Child(player, "MaceModel"); swap.Book = Child(player, "BookModel");
        // The player starts holding the sword, which is also set 1; set 2 is the hammer.
        swap.WeaponSet1 = swap.ActiveWeapon = WeaponTypes.Sword;
        swap.WeaponSet2 = WeaponTypes.Hammer;
        // A one-second mono clip: 44100 samples at 44100 Hz.
        AudioClip chant = AudioClip.Create("Chant", 44100, 1, 44100, false);
        CharacterInspiringPrayer inspiring = player.AddComponent<CharacterInspiringPrayer>();
        // Conviction costs rise across the abilities: inspiring prayer 50, healing prayer 60,
        // shield slam 75, smite 100.
        inspiring.ConvictionCost = 50; inspiring.AbilityCooldown = 5;
        CharacterHealingPrayer healing = player.AddComponent<CharacterHealingPrayer>();
        healing.ConvictionCost = 60; healing.AbilityCastTime = 3; healing.AbilityCooldown = 10; healing.AbilityStartSfx = chant;
        CharacterShieldSlam slam = player.AddComponent<CharacterShieldSlam>();
        slam.ConvictionCost = 75; slam.AbilityCooldown = 5; slam.TargetLayerMask = 1 << EnemyLayer; slam.AreaOffset = new Vector2(1, 1);
        CharacterSmite smite = player.AddComponent<CharacterSmite>();
        smite.ConvictionCost = 100; smite.AbilityCooldown = 5; smite.AbilityCastTime = 0.5f; smite.InitialDelay = 0.2f;
        smite.TargetLayerMask = 1 << EnemyLayer; smite.AreaOffset = new Vector2(1.5f, 1); smite.AreaSize = new Vector2(2, 2);
        CharacterUseScroll scroll = player.AddComponent<CharacterUseScroll>();
        scroll.AbilityCastTime = 0.5f;
        scroll.AmuletGO = Child(player, "Amulet");
        scroll.AmuletDamageArea = Child(player, "AmuletDamageArea");
        // The Lightbolt prefab's trigger collider deals 40 damage to EnemyLayer, and its
        // PoolableObject lifetime is 3.
        GameObject bolt = EngineLoop.Prefab(new GameObject("Lightbolt", typeof(BoxCollider2D), typeof(PoolableObject), typeof(Projectile)));
        StaminaWeaponDamageOnTouch boltDamage = bolt.AddComponent<StaminaWeaponDamageOnTouch>();
        boltDamage.TargetLayerMask = 1 << EnemyLayer; boltDamage.DamageCaused = 40;
        bolt.GetComponent<BoxCollider2D>().isTrigger = true;
        bolt.GetComponent<PoolableObject>().LifeTime = 3;
        scroll.LightboltProjectile = bolt;
        player.AddComponent<CharacterButtonActivation>();
        player.AddComponent<CharacterBossAbilityTarget>();
        player.AddComponent<CharacterPause>();
        player.AddComponent<AttackDurationBar>();
        player.AddComponent<PlayerAnimationEvents>();
        player.SetActive(true);
        return player;
    }

    /// <summary>
    /// All three weapons share the enemy mask, area offset (1, 1), 0.2 active time and combos, with
    /// modifiers of +5 and +10 on the two combos. The secondary modifier of 15 is set even when
    /// HasSecondary is false.
    /// </summary>
    static StaminaWeapon WeaponPrefab(string name, WeaponTypes type, int damage, bool secondary)
    {
        GameObject go = EngineLoop.Prefab(new GameObject(name));
        StaminaMeleeWeapon weapon = go.AddComponent<StaminaMeleeWeapon>();
        weapon.StaminaWeaponType = type;
        weapon.DamageCaused = damage;
        weapon.TargetLayerMask = 1 << EnemyLayer;
        weapon.AreaOffset = new Vector2(1, 1);
        weapon.ActiveDuration = 0.2f;
        weapon.CanCombo = true;
        weapon.ConvictionGenerated = 10;
        weapon.DmgModifierCombo1 = 5; weapon.DmgModifierCombo2 = 10;
        weapon.HasSecondary = secondary;
        weapon.DmgModifierSecondary = 15;
        return weapon;
    }

    static void BuildHud()
    {
        GameObject canvas = new GameObject("HUD", typeof(Canvas));
        GUIManager gui = canvas.AddComponent<GUIManager>();
        gui.HealthBar = Child(canvas, "HealthBar").AddComponent<Image>();
        gui.ShieldBar = Child(canvas, "ShieldBar").AddComponent<Image>();
        gui.StaminaBar = Child(canvas, "StaminaBar").AddComponent<Image>();
        gui.ConvictionBar = Child(canvas, "ConvictionBar").AddComponent<Image>();
        gui.GoldText = Label(canvas, "Gold");
        gui.ShardTexts = new Text[4];
        // (SigilType)i names the four labels after the first four SigilType values. ShardTexts
        // must keep exactly four slots to match this loop.
        for (int i = 0; i < 4; i++) gui.ShardTexts[i] = Label(canvas, "Shards" + (SigilType)i);
        gui.PressKeyText = Label(canvas, "PressKey");
        gui.NotEnoughResourceText = Label(canvas, "NotEnough");
        gui.BossHUD = Child(canvas, "BossHUD").AddComponent<CanvasGroup>();
        GameObject floating = new GameObject("FloatingDamageText", typeof(TMPro.TextMeshPro), typeof(FloatingDamageText));
        gui.FloatingDamageText = EngineLoop.Prefab(floating);
        Label(canvas, "LevelTime").gameObject.AddComponent<UpdateLevelTime>();
        // Only Attack, Block and Ability1 to Ability5 get HUD buttons here. None of the buff, icon
        // or globe values do.
        ButtonHighlightType[] buttons =
        {
            ButtonHighlightType.Attack, ButtonHighlightType.Block, ButtonHighlightType.Ability1, ButtonHighlightType.Ability2,
            ButtonHighlightType.Ability3, ButtonHighlightType.Ability4, ButtonHighlightType.Ability5,
        };
        foreach (ButtonHighlightType type in buttons)
        {
            GameObject button = Child(canvas, "Button" + type);
            button.AddComponent<Image>();
            ButtonHighlights highlight = button.AddComponent<ButtonHighlights>();
            highlight.buttonType = type;
            highlight.canUseAbility = Child(button, "CanUse").AddComponent<CanvasGroup>();
            highlight.textCharges = Label(button, "Charges");
        }
        // Runs last, once the GUIManager's bars, texts and buttons have all been set.
        AddMenuOverlays(gui);
    }
}

/// <summary>
/// Stands for the player's animation clips: when an animator bool turns on, the clip's events reach the
/// character after the clip's times, as the engine's animation events would (SendMessage).
/// </summary>
public class PlayerAnimationEvents : MonoBehaviour
{
    /// <summary>
    /// Maps each clip to its events: seconds after the bool turns on, and the method to send. For
    /// example, Attacking sends EventCorrelatedWeaponAttack at 0.15 s and FinishAttack at 0.4 s.
    /// Smite and both scroll clips have no end event. Each component's Clips is a new dictionary
    /// copied from this one, so scene additions never reach Shared.
    /// </summary>
    static readonly Dictionary<string, (float time, string method)[]> Shared = new Dictionary<string, (float, string)[]>
    {
        { "Attacking", new[] { (0.15f, "EventCorrelatedWeaponAttack"), (0.4f, "FinishAttack") } },
        { "Combo1", new[] { (0.15f, "EventCorrelatedWeaponAttack"), (0.4f, "FinishAttack") } },
        { "Combo2", new[] { (0.15f, "EventCorrelatedWeaponAttack"), (0.4f, "FinishAttack") } },
        { "InspiringPrayer", new[] { (0.3f, "ApplyInspiringPrayer"), (0.6f, "EndInspiringPrayer") } },
        { "ShieldSlam", new[] { (0.2f, "ShieldSlamApplyEffect"), (0.6f, "EndShieldSlam") } },
        { "Smite", new[] { (0.2f, "SmiteApplyEffect") } },
        { "UseScroll", new[] { (0.2f, "ScrollApplyEffect") } },
        { "UseScrollLightbolt", new[] { (0.2f, "ScrollApplyEffect") } },
        { "UseAmulet", new[] { (0.2f, "ApplyAmuletEffect"), (0.6f, "EndUseAmulet") } },
        { "FreshRevive", new[] { (0.5f, "FinishFreshRevive") } },
    };

    /// <summary>This player's clips: the shared ones and those its scene adds, each playing while its bools are on
    /// ("A !B": A on and B off).</summary>
    public readonly Dictionary<string, (float time, string method)[]> Clips = new Dictionary<string, (float, string)[]>(Shared);

    Animator _animator;
    /// <summary>
    /// Holds the clips whose condition held on the last frame they were checked, so each clip's
    /// events start once per turn-on and not on every frame.
    /// </summary>
    readonly HashSet<string> _on = new HashSet<string>();

    /// <summary>
    /// Splits the key on spaces, and every term must hold: "!X" needs X off, a plain X needs X on.
    /// For example, "IdleEndgame !GettingUp" is on only while IdleEndgame is true and GettingUp
    /// false.
    /// </summary>
    bool On(string clip) => System.Array.TrueForAll(clip.Split(' '), b => b.StartsWith("!") ? !_animator.GetBool(b.Substring(1)) : _animator.GetBool(b));

    void Start() { _animator = GetComponent<Animator>(); }

    void Update()
    {
        foreach (var clip in Clips)
        {
            bool on = On(clip.Key);
            // HashSet.Add returns true only for a clip not yet held, so events start on the frame
            // its condition turns true.
            if (on && _on.Add(clip.Key))
            {
                // Starting a combo stops every coroutine of this component, which drops all
                // pending events. That includes the previous attack's FinishAttack and any other
                // clip's events still waiting.
                if (clip.Key.StartsWith("Combo")) StopAllCoroutines();
                foreach (var e in clip.Value) StartCoroutine(Event(clip.Key, e.time, e.method));
            }
            // Removing the clip once its condition fails lets it fire again the next time it turns
            // on.
            if (!on) _on.Remove(clip.Key);
        }
    }

    System.Collections.IEnumerator Event(string clip, float time, string method)
    {
        yield return new WaitForSeconds(time);
        // The event is sent only if the clip's condition still holds after the wait. If Attacking
        // turns off at 0.3 s, FinishAttack at 0.4 s is dropped. DontRequireReceiver avoids an
        // error when no component has the method.
        if (On(clip)) gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }
}
