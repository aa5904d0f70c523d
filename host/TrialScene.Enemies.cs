// A trial's enemies: a skeleton swordsman that patrols, chases the player on sight, strikes and blocks,
// and a shocker whose charged field hurts a player who comes close.
using System;
using MoreMountains.CorgiEngine;
using UnityEngine;

public static partial class Scenes
{
    static partial void AddEnemies(string name, GameObject player)
    {
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler { Entity = Entity.Skeleton, AttackCooldown = 2f, Damage = 15, SwordWeapon = EnemySword("SkeletonSword") });
        // Enemies of no entity keep their own weapons.
        GlobalWeaponManager.Instance.Weapons.Add(new WeaponHandler());

        GameObject skeleton = BuildEnemy(typeof(AIShootOnSightExtended), 14f);
        skeleton.name = "Skeleton";
        skeleton.GetComponent<Health>().MonsterType = Monster.Skeleton;
        skeleton.GetComponent<CharacterHandleStaminaWeapon>().entity = Entity.Skeleton;
        AIShootOnSightExtended shoot = skeleton.GetComponent<AIShootOnSightExtended>();
        shoot.entity = Entity.Skeleton;
        shoot.ShootDistance = 2f;
        shoot.canBlock = true;
        skeleton.AddComponent<CharacterBlock>();
        skeleton.GetComponent<Animator>().AddParameter("Attacking", AnimatorControllerParameterType.Bool);
        skeleton.AddComponent<PlayerAnimationEvents>();
        skeleton.SetActive(true);

        GameObject shocker = BuildEnemy(typeof(AIShootShocker), -14f);
        shocker.name = "Shocker";
        shocker.GetComponent<Health>().MonsterType = Monster.Construct;
        GameObject field = Child(shocker, "ShockField");
        BoxCollider2D fieldBox = field.AddComponent<BoxCollider2D>();
        fieldBox.isTrigger = true;
        fieldBox.size = new Vector2(6, 3);
        fieldBox.offset = new Vector2(0, 1);
        field.AddComponent<StaminaWeaponDamageOnTouch>().TargetLayerMask = 1 << PlayerLayer;
        shocker.GetComponent<AIShootShocker>().DamageCaused = 10;
        shocker.GetComponent<AIShootShocker>().ShootDistance = 3f;
        shocker.GetComponent<AIWalkExtended>().WalkBehaviour = AIWalkExtended.WalkBehaviours.Immobile;
        shocker.SetActive(true);
    }

    /// <summary>A sword prefab that strikes the player's layer in front of its holder.</summary>
    static StaminaMeleeWeapon EnemySword(string name)
    {
        StaminaMeleeWeapon weapon = EngineLoop.Prefab(new GameObject(name)).AddComponent<StaminaMeleeWeapon>();
        weapon.StaminaWeaponType = WeaponTypes.Sword;
        weapon.TargetLayerMask = 1 << PlayerLayer;
        weapon.AreaOffset = new Vector2(1.5f, 1);
        weapon.AreaSize = new Vector2(2, 2);
        weapon.ActiveDuration = 0.2f;
        return weapon;
    }

    /// <summary>An enemy of the given AI type standing at x and facing the player side (x = 0): body, health,
    /// walking and weapon hand with its own sword, roll, walker and the AI aimed at the player's layer. It is
    /// returned inactive, for the caller to finish and activate.</summary>
    public static GameObject BuildEnemy(Type ai, float x)
    {
        GameObject enemy = new GameObject(ai.Name) { layer = EnemyLayer };
        enemy.SetActive(false);
        enemy.transform.position = new Vector3(x, 0, 0);
        StandingBox(enemy, 1, 2);
        enemy.AddComponent<Rigidbody2D>().isKinematic = true;
        enemy.AddComponent<CorgiController>().PlatformMask = 1 << GroundLayer;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Character>().InitialFacingDirection = x > 0 ? Character.FacingDirections.Left : Character.FacingDirections.Right;
        CollectiveHealth health = enemy.AddComponent<CollectiveHealth>();
        health.IsManager = true;
        enemy.AddComponent<CharacterHorizontalMovement>();
        enemy.AddComponent<CharacterHandleStaminaWeapon>().SwordWeapon = EnemySword(ai.Name + "Sword");
        enemy.AddComponent<CharacterRoll>();
        AIWalkExtended walk = enemy.AddComponent<AIWalkExtended>();
        walk.MoveOnSightLayer = 1 << PlayerLayer;
        walk.PatrolDistance = new Vector2(-4, 4);
        ((AIShootOnSightExtended)enemy.AddComponent(ai)).TargetLayerMask = 1 << PlayerLayer;
        return enemy;
    }
}
