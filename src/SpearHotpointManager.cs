using UnityEngine;

/// <summary>
/// Passes enable and disable calls through to the SpearHotpoint assigned in sh.
/// </summary>
public class SpearHotpointManager : MonoBehaviour
{
    public SpearHotpoint sh;
    // Start is called before the first frame update
    void Start()
    {
    }
    public void EnableSpear(){
        sh.EnableSpear();
    }
    public void DisableSpear(){
        sh.DisableSpear();
    }
}
