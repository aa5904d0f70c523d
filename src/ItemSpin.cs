/*
 * Rotates the object at spinX, spinY and spinZ degrees per second of scaled time.
 */
using MoreMountains.Tools;
using UnityEngine;

public class ItemSpin : MonoBehaviour
{
    public float spinX = 0;
    public float spinY = 100.0f;
    public float spinZ = 0;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void UpdateHandler()
    {
        transform.Rotate(Time.deltaTime * spinX, Time.deltaTime * spinY, Time.deltaTime * spinZ);
    }

    private void OnDestroy()
    {
        CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
    }
    
    private void OnDisable()
    {
        CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
    }

    /// <summary>
    /// Rotation runs through CollectedUpdateManager instead of Update: the handler is registered on
    /// enable and removed on disable and destroy, so a disabled object stops turning.
    /// </summary>
    private void OnEnable()
    {
        CollectedUpdateManager.Instance.RegisterUpdateCallback(UpdateHandler);
    }
}
