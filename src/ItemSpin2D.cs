using UnityEngine;

public class ItemSpin2D : MonoBehaviour
{

    public float spinX = 0;
    public float spinY = 0;
    public float spinZ = 100.0f;

    private RectTransform _rt;

    // Start is called before the first frame update
    void Start()
    {
        _rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        _rt.Rotate(Time.deltaTime * spinX, Time.deltaTime * spinY, Time.deltaTime * spinZ);
    }
}
