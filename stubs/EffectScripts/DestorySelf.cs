// Stand-in for the effect asset's DestorySelf: destroys its object destoryTime seconds after it starts.
using UnityEngine;

public class DestorySelf : MonoBehaviour
{
    public float destoryTime = 1f;

    void Start()
    {
        Destroy(gameObject, destoryTime);
    }
}
