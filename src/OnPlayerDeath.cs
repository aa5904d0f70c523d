using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Kills this object's Health as soon as the first player is dead, so it dies along with the
/// player.
/// </summary>
public class OnPlayerDeath : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		// Only the player at index 0 is checked; Kill is called again on every frame the player
		// stays dead.
		if (LevelManager.Instance.Players[0].ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
        {
            GetComponent<Health>().Kill();
        }
	}
}
