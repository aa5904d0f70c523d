/*
 * Four components, each holding the settings for one status effect (damage over time, fear, slow,
 * stun) and a list of effect objects. On Start, each copies its own duration onto the destoryTime
 * of every listed object's DL_effectDestory, so the effect objects are given the same duration as
 * the effect.
 */
using System.Collections.Generic;
using UnityEngine;

// Debuffs
public class DebuffDoT : MonoBehaviour
{
    public List<GameObject> Effects;
    public bool AppliesDoT = true;
    public float DoTDuration = 3f;
    public float DamagePerTick = 10f;
    public float ChanceToProc = 100f;

    private void Start()
    {
        // A null list skips the loop. Every listed object must carry a DL_effectDestory, because
        // the GetComponent result is used without a null check.
        if (Effects != null)
        {
            foreach (GameObject obj in Effects)
            {
                // With the default DoTDuration of 3, every listed effect gets a destoryTime of 3.
                obj.GetComponent<DL_effectDestory>().destoryTime = DoTDuration;
            }
        }
    }
}
public class DebuffFear : MonoBehaviour
{
    public List<GameObject> Effects;
    public bool Fears = true;
    public float FearDuration = 3f;
    public float ChanceToProc = 100f;

    private void Start()
    {
        if (Effects != null)
        {
            foreach (GameObject obj in Effects)
            {
                obj.GetComponent<DL_effectDestory>().destoryTime = FearDuration;
            }
        }
    }
}
public class DebuffSlow : MonoBehaviour
{
    public List<GameObject> Effects;
    public bool Slows = true;
    public float SlowDuration = 3f;
    public float SlowAmount = .5f;
    public float ChanceToProc = 100f;

    private void Start()
    {
        if(Effects != null)
        {
            foreach(GameObject obj in Effects)
            {
                obj.GetComponent<DL_effectDestory>().destoryTime = SlowDuration;
            }
        }
    }
}
public class ImpactStun : MonoBehaviour
{
    public List<GameObject> Effects;
    public bool Stuns = true;
    public float StunDuration = 3f;
    public float ChanceToProc = 100f;

    private void Start()
    {
        if (Effects != null)
        {
            foreach (GameObject obj in Effects)
            {
                obj.GetComponent<DL_effectDestory>().destoryTime = StunDuration;
            }
        }
    }
}
