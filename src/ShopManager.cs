using UnityEngine;

public class ShopManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start(){
    }
    /// <summary>
    /// Opening the shop commits unsaved shards and currency, then saves. The loop casts indices to
    /// SigilType, so it assumes the enum values run 0..Count-1.
    /// </summary>
    public void OnEnable(){
        for (int i = 0; i < GlobalLevelList.Instance.UnsavedShards.Count; i++){
            GlobalLevelList.Instance.UnsavedShards[(SigilType)i] = 0;
        }
        GlobalLevelList.Instance.unsavedCurrency = 0;
        GlobalLevelList.Instance.SaveGame ();
    }
}
