/*
 * Sits on a summoned skeleton and, the first time its character is found dead, tells the owning
 * CharacterSummonSkeleton to remove this object. The proccedDeathEvent flag makes the removal
 * happen only once, whether it is reached from Update or from a direct RemoveSkeleton call.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class NecroSummonHandler : MonoBehaviour
{
    public CharacterSummonSkeleton Owner;
    Character _character;
    public bool proccedDeathEvent;
    // Use this for initialization
    void Start ()
    {
        _character = GetComponent<Character>();
        proccedDeathEvent = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if ((_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead) && (proccedDeathEvent == false))
        {
            RemoveSkeleton();
        }
	}

    public void RemoveSkeleton()
    {
        if (proccedDeathEvent == true)
        {
            return;
        }

        Owner.RemoveSkeleton(this.gameObject);
        proccedDeathEvent = true;
    }
}
