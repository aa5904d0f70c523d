/*
 * When a player who is not rolling enters the trigger, shows the frozen screen decal for this
 * object's ImpactStun duration and destroys the crystal; other colliders and rolling players leave
 * it untouched.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class IceCrystalHandler : MonoBehaviour
{
    private Character _character;
    
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        _character = collider.GetComponent<Character>();

        if (_character == null)
        {
            return;
        }

        if (_character.CharacterType != Character.CharacterTypes.Player)
        {
            return;
        }

        if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Rolling)
        {
            return;
        }

        GUIManager.Instance.ShowFrozenDecal(GetComponent<ImpactStun>().StunDuration);
        Destroy(this.gameObject);

    }
}
