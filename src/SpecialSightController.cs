/*
 * Sets the linked AI's SpecialSight flag while a player character is inside this object's 2D
 * trigger and clears it when one leaves. Colliders without a Character are ignored.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class SpecialSightController : MonoBehaviour
{
    public AIShootOnSightExtended Shoot;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<Character>() != null)
        {
            if (collider.GetComponent<Character>().CharacterType == Character.CharacterTypes.Player)
            {
                Shoot.SpecialSight = true;
            }
        } 
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.GetComponent<Character>() != null)
        {
            if (collider.GetComponent<Character>().CharacterType == Character.CharacterTypes.Player)
            {
                // With two players, the first one to leave clears the flag even if the other is
                // still inside.
                Shoot.SpecialSight = false;
            }
        }
    }
}
