/*
 * Spawns one SnakeEgg child at this object's origin whenever no egg child exists and the countdown
 * has run out. It then picks a new countdown between MinSpawnTime and MaxSpawnTime.
 */
using UnityEngine;

public class SnakeEggManager : MonoBehaviour
{

    public GameObject SnakeEgg;
    public float MinSpawnTime;
    public float MaxSpawnTime;
    private float nextSpawnTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(nextSpawnTime <= 0 && GetComponentInChildren<SnakeEggBehaviour>() == null){
            GameObject egg = Instantiate(SnakeEgg);
            egg.transform.SetParent(this.transform, false);
            egg.transform.localPosition = Vector3.zero;
            nextSpawnTime = Random.Range(MinSpawnTime, MaxSpawnTime);
        }
        // The countdown runs only while no egg child exists, so it starts once the current egg is
        // gone.
        if(nextSpawnTime > 0 && GetComponentInChildren<SnakeEggBehaviour>() == null){
            nextSpawnTime -= Time.deltaTime;
        }
    }
}
