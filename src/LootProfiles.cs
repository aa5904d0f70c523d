/*
 * Spawns pickups at a transform for a LootProfile: a random number of sigil shards, then a random
 * number of coins. Awake stores the shared Instance that callers use. Each shard gets its type
 * before UpdateMesh, and launched objects are pushed through their CorgiController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;


public class LootProfiles : MonoBehaviour
{
    public List<LootProfile> lootProfiles;
    public GameObject ShardPrefab;
    public GameObject CoinPrefab;
    public static LootProfiles Instance;
    /// <summary>
    /// Percent chance, compared against an integer from 0 to 99, so 0 never picks the main type and
    /// 100 always does.
    /// </summary>
    public int DropChanceForMain = 50;

    public void Awake()
    {
        Instance = this;
    }
    public void Drop(LootProfile profile, Transform trans)
    {
        // DropChanceForMain percent of drops (50 by default) have every shard of the profile's main
        // type and launched; otherwise each shard has a random type and gets no force.
        if(Random.Range(0,100) < DropChanceForMain)
        {
            // The integer Random.Range excludes its upper bound, so the count runs from 1 to
            // maxDrop; a maxDrop of 3 gives 1, 2 or 3 shards.
            for(int i = 0, count = Random.Range(0,profile.maxDrop)+1; i < count; i++)
            {
                GameObject our = Instantiate(ShardPrefab);
                our.GetComponent<PickableSigilShard>().type = profile.mainDrop;
                our.GetComponent<PickableSigilShard>().UpdateMesh();
                // Spawn offset is 2 or 3 units up and -1 or 0 units right of the source.
                our.transform.position = trans.position + Vector3.up * Random.Range(2,4) + Vector3.right * Random.Range(-1,1);
                // Horizontal speed is 3 to 6 with a random sign, and vertical speed is 7 to 9.
                our.GetComponent<CorgiController>().SetForce(new Vector2(Random.Range(3,7) * (Random.Range(0,2) == 1 ? 1 : -1), Random.Range(7,10)));
            }
        }
        else  
        {
            for(int i = 0, count = Random.Range(0,profile.maxDrop)+1; i < count; i++)
            {
                GameObject our = Instantiate(ShardPrefab);
                our.GetComponent<PickableSigilShard>().type = (SigilType)Random.Range(0,4);
                our.GetComponent<PickableSigilShard>().UpdateMesh();
                our.transform.position = trans.position + Vector3.up * Random.Range(2,4) + Vector3.right * Random.Range(-1,1);
            }
        }


        // The +1 makes maxGold inclusive, so minGold 2 and maxGold 4 gives 2, 3 or 4 coins.
        for(int i = 0, count = Random.Range(profile.minGold, profile.maxGold+1); i < count; i++)
        {
            GameObject our = Instantiate(CoinPrefab);
            our.transform.position = trans.position + Vector3.up * Random.Range(2,4) + Vector3.right * Random.Range(-1,1);
            our.GetComponent<CorgiController>().SetForce(new Vector2(Random.Range(3,7) * (Random.Range(0,2) == 1 ? 1 : -1), Random.Range(7,10)));
        }

    }

   IEnumerator StopForce(CorgiController control)
    {
        yield return new WaitForSeconds(1f);
        control.SetHorizontalForce(0f);
    }
}
