/*
 * Drives the player through the trial scene with key taps, animation-event messages and simulated
 * time, and checks attacks, combos, rolls, blocks, weapon swaps, abilities, scrolls, the amulet,
 * death and revival. xUnit builds a new class instance for each test, so the constructor's level
 * list and scene load run again before every test. The properties fetch the player's and dummy's
 * components on every access instead of caching them. Damage asserts subtract from the dummy's
 * starting health, so each number in them is the damage dealt.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Move = MoreMountains.CorgiEngine.CharacterStates.MovementStates;

/// <summary>The player in a trial (C1-C7), in the trial scene the host builds; animation events are sent as the animator would.</summary>
public class CharacterTests : TestScene
{
    /// <summary>
    /// Set by Load: the player comes from TrialBase and the dummy is looked up by name, so both
    /// refer to the scene loaded last.
    /// </summary>
    GameObject player, dummy;
    /// <summary>
    /// These look the component up on each access, so they follow the player and dummy after Load
    /// replaces the scene.
    /// </summary>
    CharacterHandleStaminaWeapon Hand => player.GetComponent<CharacterHandleStaminaWeapon>();
    Health PlayerHealth => player.GetComponent<Health>();
    Health DummyHealth => dummy.GetComponent<Health>();
    Move State => player.GetComponent<Character>().MovementState.CurrentState;
    /// <summary>
    /// The dummy's health at the start of a test; one base hit of 20 leaves DummyMax - 20.
    /// </summary>
    const int DummyMax = 100000;

    public CharacterTests()
    {
        // A fresh level list is created before the scene loads, so skills, unlocks and counters
        // set by another test don't carry over; the tests reach it through
        // GlobalLevelList.Instance.
        new GlobalLevelList();
        Load("The Sunken Chapel");
    }

    /// Loads a trial scene holding what every trial holds (no level objects or enemies).
    void Load(string scene)
    {
        player = TrialBase(scene);
        dummy = GameObject.Find("TrainingDummy");
    }

    /// <summary>
    /// The step after the message lets whatever the handler starts take effect before the test
    /// checks state.
    /// </summary>
    void Event(string method) { player.SendMessage(method); EngineLoop.Step(); }

    /// <summary>
    /// Looks the HUD button up by "Button" plus the enum name; for example,
    /// ButtonHighlightType.Ability1 finds "ButtonAbility1".
    /// </summary>
    static ButtonHighlights Button(ButtonHighlightType type) => GameObject.Find("Button" + type).GetComponent<ButtonHighlights>();

    void Unlock(float conviction)
    {
        // Marks the first four abilities unlocked before adding conviction; the float is truncated
        // to int, so Unlock(250) grants 250 and Unlock(0) grants nothing.
        for (int i = 0; i < 4; i++) GlobalLevelList.Instance.AbilityUnlocked[i] = true;
        Hand.GainConviction((int)conviction);
    }

    [Fact]
    public void EnteringTheFirstTrialFromTheMenuReachesTheTrialScene()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("3DMenu");
        EngineLoop.Step();
        // The Enter button is found by name among EngineLoop.Objects and clicked through its
        // onClick event; the loop stops at the first match.
        foreach (GameObject go in EngineLoop.Objects)
            if (go.name == "EnterButton") { go.GetComponent<Button>().onClick.Invoke(); break; }
        EngineLoop.Run(1f);
        // A second after the click, the current level is the first trial, which shows the button
        // loaded it.
        Assert.Equal(Scenes.TrialNames[0], GlobalLevelList.Instance.CurrentLevel.sceneName);
        Press(KeyCode.J);
        EngineLoop.Run(1f);
        // With no skills set, a J press deals the base 20. The dummy and player are looked up
        // again because the menu flow loaded a new scene.
        Assert.Equal(DummyMax - 20, GameObject.Find("TrainingDummy").GetComponent<Health>().CurrentHealth);
        Assert.Equal(Move.Idle, GameObject.Find("Player").GetComponent<Character>().MovementState.CurrentState);
    }

    [Fact]
    public void C1_AttackHitsDummyCostsStaminaThatRefillsAndGainsConviction()
    {
        // Four points at 5% each raise the base 20 by 20%: 20 × 1.2 = 24, which the assert after
        // the hit expects.
        GlobalLevelList.Instance.skills["mace"] = 4; // +5% a point on the sword-and-shield weapon
        Tap(KeyCode.J);
        Assert.Equal(Move.Attacking, State);
        // Stamina drops from 100 to about 60 as the attack starts, before any hit lands.
        Assert.InRange(Hand.CurrentStamina, 60f, 62f);
        Event("EventCorrelatedWeaponAttack");
        Assert.Equal(DummyMax - 24, DummyHealth.CurrentHealth);
        // The same hit grants 10 conviction and puts the dummy into its Hit state.
        Assert.Equal(10, Hand.Conviction);
        Assert.Equal(Move.Hit, dummy.GetComponent<Character>().MovementState.CurrentState);
        Event("FinishAttack");
        Assert.Equal(Move.Idle, State);
        // Stamina is still exactly 60 after 0.8 s, so refill waits after the attack; it then
        // climbs the remaining 40 points to the 100 cap within the next 1.6 s.
        EngineLoop.Run(0.8f);
        Assert.Equal(60f, Hand.CurrentStamina);
        EngineLoop.Run(1.6f);
        Assert.Equal(100f, Hand.CurrentStamina);
    }

    [Fact]
    public void C1_ComboAddsItsBonusesAndAShieldThatAbsorbsDamageAndBothDecay()
    {
        // A cost of 5 keeps four attacks in a row within the stamina pool.
        Hand.CurrentWeapon.StaminaCost = 5;
        // Each combo point adds 5 to the hit: 20 at 0 points, 25 at 1 and 30 at 2.
        int[] expected = { 20, 25, 30 };
        for (int i = 0; i < 3; i++)
        {
            int before = DummyHealth.CurrentHealth;
            Tap(KeyCode.J);
            Assert.Equal(i, Hand.CurrentWeapon.ComboPoints);
            Event("EventCorrelatedWeaponAttack");
            Assert.Equal(expected[i], before - DummyHealth.CurrentHealth);
        }
        // After three hits Combo2 is set; the fourth press resets ComboPoints to 0 and grants a
        // shield of 5.
        Assert.True(player.GetComponent<Animator>().GetBool("Combo2"));
        Tap(KeyCode.J);
        Assert.Equal(0, Hand.CurrentWeapon.ComboPoints);
        Assert.Equal(5, PlayerHealth.ShieldValue);
        // The 3 damage comes out of the shield alone: 5 - 3 = 2, and health stays at 100.
        PlayerHealth.Damage(3, null, 0f, 0f);
        Assert.Equal(2, PlayerHealth.ShieldValue);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        // After 2 idle seconds ComboPoints falls to -1, and 3.1 s later the shield has decayed to
        // 0.
        EngineLoop.Run(2f);
        Assert.Equal(-1, Hand.CurrentWeapon.ComboPoints);
        EngineLoop.Run(3.1f);
        Assert.Equal(0, PlayerHealth.ShieldValue);
    }

    static GameObject SkeletonWithAHand(string name)
    {
        // The object stays inactive while components are added and the entity is set, so the
        // weapon hand already sees Entity.Skeleton when the object activates. The step lets its
        // setup finish.
        GameObject enemy = new GameObject(name);
        enemy.SetActive(false);
        enemy.AddComponent<Character>();
        enemy.AddComponent<Health>();
        enemy.AddComponent<CharacterHandleStaminaWeapon>().entity = Entity.Skeleton;
        enemy.SetActive(true);
        EngineLoop.Step();
        return enemy;
    }

    [Fact]
    public void C1_EnemyWeaponHandComesFromTheGlobalWeaponManager()
    {
        // A skeleton handler with damage 7 that reuses the player's sword prefab; the enemy's hand
        // must build its weapon from it and set itself as the weapon's owner.
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler { Entity = Entity.Skeleton, Damage = 7, SwordWeapon = Hand.SwordWeapon });
        GameObject enemy = SkeletonWithAHand("Skeleton");
        StaminaMeleeWeapon weapon = (StaminaMeleeWeapon)enemy.GetComponent<CharacterHandleStaminaWeapon>().CurrentWeapon;
        Assert.Equal(7, weapon.DamageCaused);
        Assert.Equal(enemy.GetComponent<Character>(), weapon.Owner);
    }

    [Fact]
    public void C1_EnemyWithOnlyABowTakesItsEntitysEffectsBeforeTheLevelListExists()
    {
        // Prefabs for a weapon-side effect, an enemy-side effect and a bow. The handler has a bow
        // and no sword, so the enemy has to take the bow.
        GameObject spark = EngineLoop.Prefab(new GameObject("Spark")), blood = EngineLoop.Prefab(new GameObject("Blood"));
        StaminaWeapon bow = EngineLoop.Prefab(new GameObject("Bow")).AddComponent<StaminaProjectileWeapon>();
        bow.StaminaWeaponType = WeaponTypes.Bow;
        bow.EffectsOnEnemy = new System.Collections.Generic.List<GameObject> { blood };
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler { Entity = Entity.Skeleton, BowWeapon = bow, EffectsOnYourWeapon = new System.Collections.Generic.List<GameObject> { spark } });
        // The level list is cleared before the enemy wakes, so the hand must finish its setup
        // without one.
        GlobalLevelList.Instance = null;
        GameObject enemy = SkeletonWithAHand("Archer");
        StaminaWeapon weapon = enemy.GetComponent<CharacterHandleStaminaWeapon>().CurrentWeapon;
        Assert.Equal(WeaponTypes.Bow, weapon.StaminaWeaponType);
        // Enemy-side effects come from the bow and weapon-side effects from the handler; stamina
        // still starts full at 100.
        Assert.Equal(new[] { blood }, weapon.EffectsOnEnemy);
        Assert.Equal(new[] { spark }, weapon.EffectsOnYourWeapon);
        Assert.Equal(100f, enemy.GetComponent<CharacterHandleStaminaWeapon>().CurrentStamina);
    }

    [Fact]
    public void C1_AttackRefusedWithoutStamina()
    {
        // 30 is below the sword attack's cost (C1 shows 100 falling to about 60), so the tap is
        // refused and the stamina message is shown.
        Hand.CurrentStamina = 30;
        Tap(KeyCode.J);
        Assert.Equal(Move.Idle, State);
        Assert.Equal("Not enough Stamina", GUIManager.Instance.NotEnoughResourceText.text);
    }

    [Fact]
    public void C2_RollCarriesThePlayerForwardForStamina()
    {
        Tap(KeyCode.LeftShift);
        Assert.Equal(Move.Rolling, State);
        // Rolling costs about 24 stamina, and the 30 damage taken during the roll leaves health at
        // 100.
        Assert.InRange(Hand.CurrentStamina, 75f, 77f);
        PlayerHealth.Damage(30, dummy, 0f, 0f);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        EngineLoop.Run(0.5f);
        Assert.Equal(Move.Idle, State);
        // The roll ends within 0.5 s with the player between x 3 and 4.1.
        Assert.InRange(player.transform.position.x, 3f, 4.1f);
        // A second roll straight after is refused even though about 75 stamina remains.
        Tap(KeyCode.LeftShift);
        Assert.Equal(Move.Idle, State);
    }

    [Fact]
    public void C2_ARollAfterAForcedRollWithoutFinishKeepsTheFacing()
    {
        // ForceRoll(true) starts a roll without the key; a keyed roll afterwards must still leave
        // IsFacingRight true.
        player.GetComponent<CharacterRoll>().ForceRoll(true);
        EngineLoop.Run(0.5f);
        Assert.Equal(Move.Idle, State);
        Tap(KeyCode.LeftShift);
        Assert.Equal(Move.Rolling, State);
        EngineLoop.Run(0.5f);
        Assert.Equal(Move.Idle, State);
        Assert.True(player.GetComponent<Character>().IsFacingRight);
    }

    [Fact]
    public void C3_BlockStopsAHitFromTheFrontForStamina()
    {
        // An enemy one unit to the right is flipped before the hit; holding K for two steps puts
        // the player in Blocking.
        GameObject enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(1, 0, 0);
        enemy.AddComponent<Character>().Flip();
        Input.SetKey(KeyCode.K, true);
        EngineLoop.Step(); EngineLoop.Step();
        Assert.Equal(Move.Blocking, State);
        // The hit from the flipped enemy costs about 30 stamina and no health; the hit with no
        // instigator is not blocked and takes 10.
        PlayerHealth.Damage(30, enemy, 0f, 0f);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        Assert.InRange(Hand.CurrentStamina, 70f, 71f);
        PlayerHealth.Damage(10, null, 0f, 0f);
        Assert.Equal(90, PlayerHealth.CurrentHealth);
        Input.SetKey(KeyCode.K, false);
        EngineLoop.Step(); EngineLoop.Step();
        Assert.Equal(Move.Idle, State);
        // Once K is released, the same hit takes the full 30: 90 - 30 = 60.
        PlayerHealth.Damage(30, enemy, 0f, 0f);
        Assert.Equal(60, PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void C4_SwapBetweenSwordAndHammer()
    {
        CharacterWeaponSwap swap = player.GetComponent<CharacterWeaponSwap>();
        // Q swaps to the hammer: only the hammer object is active, and blocking is no longer
        // permitted.
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Hammer, Hand.CurrentWeapon.StaminaWeaponType);
        Assert.True(swap.Hammer.activeSelf);
        Assert.False(swap.Sword.activeSelf);
        Assert.False(player.GetComponent<CharacterBlock>().AbilityPermitted);
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Sword, Hand.CurrentWeapon.StaminaWeaponType);
        // After swapping back, the player holds exactly one StaminaWeapon, so a swap replaces the
        // weapon rather than adding one.
        Assert.Single(player.GetComponentsInChildren<StaminaWeapon>());
        // With Book as the second set, a swap pressed during an attack is ignored; after
        // FinishAttack the same press changes to the book.
        swap.WeaponSet2 = WeaponTypes.Book;
        Tap(KeyCode.J);
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Sword, Hand.CurrentWeapon.StaminaWeaponType);
        Event("FinishAttack");
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Book, Hand.CurrentWeapon.StaminaWeaponType);
        Assert.True(swap.Book.activeSelf);
    }

    [Fact]
    public void C5_AbilitiesRefusedWhileLockedOrShortOfConviction()
    {
        // 250 conviction doesn't help while the ability is locked. After unlocking and spending
        // all of it, the refusal shows the conviction message and the Ability1 button stays at
        // alpha 0.
        Hand.GainConviction(250);
        Tap(KeyCode.Alpha1);
        Assert.Equal(Move.Idle, State);
        Unlock(0);
        Hand.SpendConviction(250);
        Tap(KeyCode.Alpha1);
        Assert.Equal(Move.Idle, State);
        Assert.Equal("Not enough Conviction", GUIManager.Instance.NotEnoughResourceText.text);
        Assert.Equal(0, Button(ButtonHighlightType.Ability1).canUseAbility.alpha);
    }

    [Fact]
    public void C5_InspiringPrayerBuffsTheWeapon()
    {
        Unlock(250);
        // One step lets the HUD raise the Ability1 button to alpha 1 now that the ability can be
        // used.
        EngineLoop.Step();
        Assert.Equal(1, Button(ButtonHighlightType.Ability1).canUseAbility.alpha);
        Tap(KeyCode.Alpha1);
        Assert.Equal(Move.Ability1, State);
        // Inspiring prayer costs 50 (250 to 200); once applied and ended, the next hit deals 30
        // instead of the base 20.
        Assert.Equal(200, Hand.Conviction);
        Event("ApplyInspiringPrayer");
        Event("EndInspiringPrayer");
        Tap(KeyCode.J);
        Event("EventCorrelatedWeaponAttack");
        Assert.Equal(DummyMax - 30, DummyHealth.CurrentHealth);
    }

    [Fact]
    public void C5_HealingPrayerHealsWhileConvictionLasts()
    {
        Unlock(250);
        // Starting from 40 health, 2.5 s of prayer reaches 85 and leaves 190 conviction; one more
        // second returns the player to Idle.
        PlayerHealth.CurrentHealth = 40;
        Tap(KeyCode.Alpha2);
        Assert.Equal(Move.Ability2, State);
        EngineLoop.Run(2.5f);
        Assert.Equal(85, PlayerHealth.CurrentHealth);
        Assert.Equal(190, Hand.Conviction);
        EngineLoop.Run(1f);
        Assert.Equal(Move.Idle, State);
    }

    [Fact]
    public void C5_ShieldSlamStunsAndSmiteStrikesTheDummy()
    {
        Unlock(250);
        Tap(KeyCode.Alpha3);
        Assert.Equal(Move.Ability3, State);
        // Shield slam deals 50 and stuns the dummy, and the stun still holds 2 s later.
        Event("ShieldSlamApplyEffect");
        Assert.Equal(DummyMax - 50, DummyHealth.CurrentHealth);
        Assert.Equal(Move.Hit, dummy.GetComponent<Character>().MovementState.CurrentState);
        EngineLoop.Run(2f);
        Assert.Equal(Move.Hit, dummy.GetComponent<Character>().MovementState.CurrentState);
        Event("EndShieldSlam");
        Tap(KeyCode.Alpha5);
        Assert.Equal(Move.Ability5, State);
        // 85 conviction is left after slam and smite; the next test shows that smite costs 100, so
        // the slam cost 250 - 100 - 85 = 65.
        Assert.Equal(85, Hand.Conviction);
        Event("SmiteApplyEffect");
        EngineLoop.Run(1f);
        // A second after its effect, smite has added 50 more damage (100 in total), and the player
        // is back in Idle.
        Assert.Equal(DummyMax - 100, DummyHealth.CurrentHealth);
        Assert.Equal(Move.Idle, State);
    }

    [Fact]
    public void C5_SmitePressedAgainInItsWindUpCostsNothingAndAStunInItsCastHolds()
    {
        Unlock(250);
        Tap(KeyCode.Alpha5);
        // The second press during smite's wind-up is not charged: 250 - 100 = 150.
        Tap(KeyCode.Alpha5);
        Assert.Equal(Move.Ability5, State);
        Assert.Equal(150, Hand.Conviction);
        Event("SmiteApplyEffect");
        // A hit whose instigator carries ImpactStun stuns the player out of the cast; the stun
        // still holds after 1 s and ends within 2 more.
        PlayerHealth.Damage(10, new GameObject("Stunner", typeof(ImpactStun)), 0f, 0f);
        Assert.Equal(Move.Hit, State);
        EngineLoop.Run(1f);
        Assert.Equal(Move.Hit, State);
        EngineLoop.Run(2f);
        Assert.Equal(Move.Idle, State);
    }

    [Fact]
    public void C6_PickedScrollsApplyTheirEffects()
    {
        CharacterUseScroll scroll = player.GetComponent<CharacterUseScroll>();
        // The pickup returned by Zone is set to SealFaith, and two steps let the player collect
        // it.
        Zone<PickableScroll>(0f, 1f).type = ScrollType.SealFaith;
        EngineLoop.Step(); EngineLoop.Step();
        Assert.Equal(ScrollType.SealFaith, scroll.scrollType);
        // Collecting it gives 3 charges, which the Ability4 button shows as text.
        Assert.Equal(3, scroll.charges);
        Assert.Equal("3", Button(ButtonHighlightType.Ability4).textCharges.text);
        Tap(KeyCode.Alpha4);
        Assert.Equal(Move.Ability4, State);
        Event("ScrollApplyEffect");
        // SealFaith fills conviction to MaxConviction. Each 1.1 s run lets a scroll cast finish
        // before the next press.
        Assert.Equal(Hand.MaxConviction, Hand.Conviction);
        EngineLoop.Run(1.1f);
        // GetScroll replaces the held scroll directly. LayOnHands heals from 10 to 100, after
        // which scrollType reads _COUT_.
        scroll.GetScroll(ScrollType.LayOnHands);
        PlayerHealth.CurrentHealth = 10;
        Tap(KeyCode.Alpha4);
        Event("ScrollApplyEffect");
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        EngineLoop.Run(1.1f);
        Assert.Equal(ScrollType._COUT_, scroll.scrollType);
        scroll.GetScroll(ScrollType.SealVigor);
        Tap(KeyCode.Alpha4);
        Event("ScrollApplyEffect");
        // SealVigor sets the stamina regen multiplier to 1.5; Lightbolt deals 40 to the dummy
        // within a second of being applied.
        Assert.Equal(1.5f, Hand.StaminaRegenMultiplier);
        EngineLoop.Run(1.1f);
        scroll.GetScroll(ScrollType.Lightbolt);
        Tap(KeyCode.Alpha4);
        Event("ScrollApplyEffect");
        EngineLoop.Run(1f);
        Assert.Equal(DummyMax - 40, DummyHealth.CurrentHealth);
    }

    [Fact]
    public void C6_GemstonesCompleteTheAmuletThatRechargesAtAnAltar()
    {
        // This trial's player has fall damage turned off.
        Load("The Crossing of Stars");
        Assert.False(player.GetComponent<CorgiController>().TakesFallDamage);
        CharacterUseScroll scroll = player.GetComponent<CharacterUseScroll>();
        GameObject amulet = Amulet((Gemstone[])System.Enum.GetValues(typeof(Gemstone)));
        // Gemstones 0 to 3 are already owned; collecting Water then completes the set, as
        // HasAllGemstones confirms.
        for (int i = 0; i < 4; i++) GlobalLevelList.Instance.gemstones.Add((Gemstone)i);
        PickableGemstone gem = Zone<PickableGemstone>(0f, 1f);
        gem.gem = Gemstone.Water; gem.Amulet = amulet;
        EngineLoop.Step(); EngineLoop.Step();
        Assert.True(GlobalLevelList.Instance.HasAllGemstones());
        Assert.True(amulet.activeSelf);
        // The completed amulet shows for less than 6 s and then hides.
        EngineLoop.Run(6f);
        Assert.False(amulet.activeSelf);

        // Alpha4 does nothing until the altar has readied the amulet.
        Tap(KeyCode.Alpha4);
        Assert.Equal(Move.Idle, State);
        AmuletRecharger altar = new GameObject("Altar").AddComponent<AmuletRecharger>();
        // With TimeToRecharge 10, a second trigger straight after the amulet is used leaves it not
        // ready.
        altar.TimeToRecharge = 10;
        EngineLoop.Step();
        altar.TriggerButtonAction();
        Assert.True(scroll.AmuletReady);
        Tap(KeyCode.Alpha4);
        Assert.Equal(Move.Ability4, State);
        Assert.True(scroll.AmuletGO.activeSelf);
        // Applying the amulet spends it and turns on its damage area.
        Event("ApplyAmuletEffect");
        Assert.False(scroll.AmuletReady);
        Assert.True(scroll.AmuletDamageArea.activeSelf);
        altar.TriggerButtonAction();
        Assert.False(scroll.AmuletReady);
    }

    [Fact]
    public void C7_HudTimerAndPlayerDeath()
    {
        Text timer = GameObject.Find("LevelTime").GetComponent<Text>();
        // 125.7 s is shown as 2:05, two minutes and five seconds with the fraction dropped.
        LevelManager.Instance.LevelTime = 125.7f;
        EngineLoop.Step();
        Assert.Equal("2:05", timer.text);
        // A companion with OnPlayerDeath must fall to 0 health when the player dies.
        GameObject companion = new GameObject("Companion", typeof(Health), typeof(OnPlayerDeath));
        int deaths = GlobalLevelList.Instance.TotalDeathCount;
        // 500 damage kills the player. One step lets the death handling add one to both death
        // counts and clear PlayerNoHit.
        PlayerHealth.Damage(500, null, 0f, 0f);
        EngineLoop.Step();
        Assert.Equal(CharacterStates.CharacterConditions.Dead, player.GetComponent<Character>().ConditionState.CurrentState);
        Assert.Equal(deaths + 1, GlobalLevelList.Instance.TotalDeathCount);
        Assert.Equal(1, GlobalLevelList.Instance.LevelDeathCount);
        Assert.Equal(0, companion.GetComponent<Health>().CurrentHealth);
        Assert.False(PlayerHealth.PlayerNoHit);
        EngineLoop.Run(2.1f);
        // Within 2.1 s the player revives at 100 health in FreshRevive. After FinishFreshRevive,
        // hits are ignored for a while, and a hit 2.1 s later takes 10 again.
        Assert.Equal(CharacterStates.CharacterConditions.FreshRevive, player.GetComponent<Character>().ConditionState.CurrentState);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        Event("FinishFreshRevive");
        Assert.Equal(CharacterStates.CharacterConditions.Normal, player.GetComponent<Character>().ConditionState.CurrentState);
        PlayerHealth.Damage(10, null, 0f, 0f);
        Assert.Equal(100, PlayerHealth.CurrentHealth);
        EngineLoop.Run(2.1f);
        PlayerHealth.Damage(10, null, 0f, 0f);
        Assert.Equal(90, PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void DebuffsOfAHitSlowAndFearThePlayer()
    {
        // A caster at x -2 carrying both debuffs makes a single hit fear the player and halve the
        // speed.
        GameObject caster = new GameObject("Caster", typeof(Character), typeof(DebuffSlow), typeof(DebuffFear));
        caster.transform.position = new Vector3(-2, 0, 0);
        PlayerHealth.Damage(10, caster, 0f, 0f);
        CharacterHorizontalMovement movement = player.GetComponent<CharacterHorizontalMovement>();
        Assert.True(movement.Feared);
        Assert.Equal(0.5f, movement.SpeedDebuff);
        EngineLoop.Run(0.6f);
        // Q pressed while feared is ignored, so the sword stays in hand.
        Tap(KeyCode.Q);
        Assert.Equal(WeaponTypes.Sword, Hand.CurrentWeapon.StaminaWeaponType);
        EngineLoop.Run(1f);
        // Fear keeps moving the player, who is between x 4.5 and 5.2 about 1.6 s after the hit.
        Assert.InRange(player.transform.position.x, 4.5f, 5.2f);
        EngineLoop.Run(2f);
        // Both debuffs have worn off 3.6 s after the hit.
        Assert.False(movement.Feared);
        Assert.Equal(1f, movement.SpeedDebuff);
    }

    [Fact]
    public void ConvictionDecaysAfterTenSecondsWithoutGain()
    {
        // No decay before 10 s without gain; after that it falls 20 a second: 100 at 9.5 s, 80 at
        // 10.5 s, 60 at 11.5 s.
        Hand.GainConviction(100);
        EngineLoop.Run(9.5f);
        Assert.Equal(100, Hand.Conviction);
        EngineLoop.Run(1f);
        Assert.Equal(80, Hand.Conviction);
        EngineLoop.Run(1f);
        Assert.Equal(60, Hand.Conviction);
    }

    [Fact]
    public void HammerSecondaryAttackCostsMoreAndHitsHarder()
    {
        // With the hammer, K starts the secondary attack, which leaves 50 to 52 stamina and deals
        // 50.
        Tap(KeyCode.Q);
        Tap(KeyCode.K);
        Assert.True(Hand.CurrentWeapon.SecondaryAttack);
        Assert.InRange(Hand.CurrentStamina, 50f, 52f);
        Event("EventCorrelatedWeaponAttack");
        Assert.Equal(DummyMax - 50, DummyHealth.CurrentHealth);
    }
}
