using MoreMountains.CorgiEngine;
using UnityEngine;

public class GhoulHandler : MonoBehaviour
{
    public CharacterSummonGhouls Owner;

    Character _character;

    public bool proccedDeathEvent;

    // Start is called before the first frame update
    void Start()
    {
        _character = GetComponent<Character>();
        // Owner must be assigned before this ghoul dies, or the decrement will fail.
        proccedDeathEvent = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag makes sure each ghoul lowers its owner's count only once, even though it stays
        // in the Dead state across frames.
        if(_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead && !proccedDeathEvent)
        {
            Owner.GhoulsLeft--;
            proccedDeathEvent = true;
        }
    }
}
