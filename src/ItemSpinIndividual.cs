using UnityEngine;

public class ItemSpinIndividual : MonoBehaviour
{
    public float spinX = 0;
    public float spinY = 100.0f;
    public float spinZ = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Time.deltaTime * spinX, Time.deltaTime * spinY, Time.deltaTime * spinZ);
    }
}
