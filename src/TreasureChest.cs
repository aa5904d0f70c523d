/*
 * An interactable chest, identified per scene by internalName, that records its opening in
 * LostKnightInventory and saves the game. On Start, a chest whose key is already in the inventory
 * destroys itself, so an opened chest stays gone when the level is loaded again. Drop scatters
 * ShardCount sigil shards and CoinCount coins using random offsets and launch forces.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TreasureChest : ButtonActivated
{
    public int CoinCount;
    public int CoinValue;
    public int ShardCount;

    public AudioClip Sfx;

    public GameObject ShardPrefab;
    public GameObject CoinPrefab;

    public bool isOpen;

    public string internalName;

    public void Start()
    {
        // For example, an object "Gold Chest" in scene "Cave 1" gets the key "Cave1_GoldChest".
        // Two chests with the same name in one scene share a key.
        internalName = (string.Empty + SceneManager.GetActiveScene().name + "_" + name).Replace(" ", string.Empty);
        if (LostKnightInventory.Instance != null && LostKnightInventory.Instance.Has(internalName))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Once the key is in the inventory, the handler unregisters itself from CollectedUpdateManager
    /// before destroying the chest, so the manager keeps no callback to a destroyed object.
    /// </summary>
    void UpdateHandler()
    {
        if (LostKnightInventory.Instance != null && LostKnightInventory.Instance.Has(internalName))
        {
            CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
            Destroy(gameObject);
        }
    }

    public override void TriggerButtonAction()
    {
        // isOpen blocks repeats, so a second press neither replays the sound nor adds the key
        // again.
        if (!isOpen)
        {
            if (Sfx != null) { MoreMountains.Tools.PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position); }
            isOpen = true;
            GetComponent<Animator>().SetBool("isOpen", isOpen);
            // The key is added before SaveGame, which is what lets Start's Has check remove the
            // chest later.
            LostKnightInventory.Instance.Add(internalName);
            GlobalLevelList.Instance.SaveGame();
        }
    }

    public void Drop()
    {

        for (int i = 0; i < ShardCount; i++)
        {

            GameObject rdrop = Instantiate(ShardPrefab);
            rdrop.transform.position = new Vector3(transform.position.x, transform.position.y, LevelManager.Instance.Players[0].transform.position.z);
            rdrop.GetComponent<PickableSigilShard>().ActiveDelay = 1f;
            // The integer Random.Range excludes its upper bound, so type is SigilType value 0, 1,
            // 2 or 3.
            rdrop.GetComponent<PickableSigilShard>().type = (SigilType)UnityEngine.Random.Range(0, 4);
            rdrop.GetComponent<PickableSigilShard>().UpdateMesh();
            // Each drop is offset upward by 2 or 3 units and sideways by -1 or 0 units.
            rdrop.transform.position += Vector3.up * UnityEngine.Random.Range(2, 4) + Vector3.right * UnityEngine.Random.Range(-1, 1);
            // The horizontal force is 3 to 6 with a random sign, and the vertical force is 7 to 9.
            rdrop.GetComponent<CorgiController>().SetForce(new Vector2(UnityEngine.Random.Range(3, 7) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1), UnityEngine.Random.Range(7, 10)));
        }

        for (int i = 0; i < CoinCount; i++)
        {

            GameObject rdrop = Instantiate(CoinPrefab);
            rdrop.transform.position = new Vector3(transform.position.x, transform.position.y, LevelManager.Instance.Players[0].transform.position.z);
            rdrop.GetComponent<PickableCoins>().ActiveDelay = 1f;
            rdrop.transform.position += Vector3.up * UnityEngine.Random.Range(2, 4) + Vector3.right * UnityEngine.Random.Range(-1, 1);
            rdrop.GetComponent<PickableCoins>().amount = CoinValue;
            rdrop.GetComponent<CorgiController>().SetForce(new Vector2(UnityEngine.Random.Range(3, 7) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1), UnityEngine.Random.Range(7, 10)));
        }
    }

    public override void ShowPrompt(Collider2D atCollider = null)
    {
        // The prompt is shown only while the chest is closed.
        if (!isOpen)
        {
            GUIManager.Instance.ShowPressKeyText("open the chest");
        }
    }
}
