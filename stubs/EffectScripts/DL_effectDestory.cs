// Stand-in for the effect asset's DL_effectDestory: destroys its effect object destoryTime seconds after it starts.
using UnityEngine;

public class DL_effectDestory : MonoBehaviour
{
    public float destoryTime = 1f;

    void Start()
    {
        Destroy(gameObject, destoryTime);
    }
}
