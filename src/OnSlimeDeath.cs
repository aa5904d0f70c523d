/*
 * On the first frame its Character is dead, spawns MobToSpawn at this position, deactivates
 * MobToDespawn, and disables itself so the swap happens once.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

[RequireComponent(typeof(Character))]
public class OnSlimeDeath : MonoBehaviour 
{
    private Character _character;

    public GameObject MobToSpawn;
    public GameObject MobToDespawn;

	// Use this for initialization
	void Start () 
    {
        _character = GetComponent<Character>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
        {
            GameObject mob = Instantiate(MobToSpawn);
            mob.transform.position = transform.position;

            MobToDespawn.SetActive(false);

            // Without this, every later frame in the dead state would spawn another mob.
            this.enabled = false;
        }
	}
}
