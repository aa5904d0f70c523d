// The trial's level objects: a coin, a key, a treasure chest and the gate the key opens, in a row left of the player (the enemies stand at x = 14 and x = -14).
using MoreMountains.CorgiEngine;
using UnityEngine;

static partial class Scenes
{
    public const string GateKeyName = "GateKey";

    static partial void AddLevelObjects(string name, GameObject player)
    {
        GUIManager gui = GUIManager.Instance;
        gui.KeyIcon = Child(gui.gameObject, "KeyIcon");
        gui.KeyIcon.SetActive(false);

        LevelZone<PickableCoins>("Coin", -2.5f, 1f).amount = 10;
        LevelZone<PickableKey>("GateKey", -4.5f, 1f).itemName = GateKeyName;

        TreasureChest chest = LevelZone<TreasureChest>("TreasureChest", -6.5f, 2f);
        chest.gameObject.AddComponent<Animator>().AddParameter("isOpen", AnimatorControllerParameterType.Bool);
        AnimationEventOnBool dropEvent = chest.gameObject.AddComponent<AnimationEventOnBool>();
        dropEvent.Bool = "isOpen"; dropEvent.Method = "Drop";
        chest.CoinCount = 3; chest.CoinValue = 5; chest.ShardCount = 1;
        chest.CoinPrefab = Loot<PickableCoins>("CoinDrop").gameObject;
        PickableSigilShard shard = Loot<PickableSigilShard>("ShardDrop");
        shard.Red = Child(shard.gameObject, "Red"); shard.Yellow = Child(shard.gameObject, "Yellow");
        shard.Blue = Child(shard.gameObject, "Blue"); shard.White = Child(shard.gameObject, "White");
        chest.ShardPrefab = shard.gameObject;

        KeyGate gate = LevelZone<KeyGate>("KeyGate", -9f, 3f);
        gate.needsKey = true; gate.keyName = GateKeyName;
        GameObject door = Child(gate.gameObject, "GateDoor");
        door.layer = GroundLayer;
        gate.ClosedCollider = StandingBox(door, 0.5f, 3f);
        door.AddComponent<Animator>().AddParameter("isOpen", AnimatorControllerParameterType.Bool);
        door.AddComponent<KeyGateAnimConnector>();
        AnimationEventOnBool doorEvent = door.AddComponent<AnimationEventOnBool>();
        doorEvent.Bool = "isOpen"; doorEvent.Method = "ToggleCollider"; doorEvent.BothWays = true;
    }

    /// <summary>A trigger zone 2 high standing on the ground at x, holding T.</summary>
    static T LevelZone<T>(string name, float x, float width) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        StandingBox(go, width, 2f).isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>A loot prefab: a pickup that flies out with its own controller and lands on the ground.</summary>
    static T Loot<T>(string name) where T : Component
    {
        GameObject go = EngineLoop.Prefab(new GameObject(name));
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f); box.isTrigger = true;
        go.AddComponent<CorgiController>().PlatformMask = 1 << GroundLayer;
        return go.AddComponent<T>();
    }
}

/// <summary>
/// Stands for an animation clip's event: when the animator bool turns on (or, with BothWays, changes),
/// Method is sent to the object Delay seconds later, as the clip's event would (SendMessage).
/// </summary>
public class AnimationEventOnBool : MonoBehaviour
{
    public string Bool;
    public string Method;
    public float Delay = 0.5f;
    public bool BothWays;

    Animator _animator;
    bool _last;

    void Start() { _animator = GetComponent<Animator>(); _last = _animator.GetBool(Bool); }

    void Update()
    {
        bool now = _animator.GetBool(Bool);
        if (now == _last) return;
        _last = now;
        if (now || BothWays) Invoke(nameof(Fire), Delay);
    }

    void Fire() { gameObject.SendMessage(Method); }
}
