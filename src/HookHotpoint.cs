using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class HookHotpoint : MonoBehaviour
{
    public CharacterHook Owner;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Triggered when something collides with the hook
    /// </summary>
    /// <param name="collider">Collider.</param>
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Character character = collider.GetComponent<Character>();
		
        if (character != null)
        {
            // we check that it is indeed a player
            if (character.CharacterType == Character.CharacterTypes.Player)
            {
                character.GetComponent<Health>().Incapacitate(1f);
                GetComponentInParent<Hook>().extend = false;
                GetComponentInParent<Hook>().shrink = true;
                GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
                Owner.hookedSomething = true;

            }
        }
    }
    
    /// <summary>
    /// When the player stays in the volume
    /// </summary>
    /// <param name="collider">Collider.</param>
    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        Character character = collider.GetComponent<Character>();
		
        if (character != null)
        {
            if (character.CharacterType == Character.CharacterTypes.Player)
            {
                character.transform.position = new Vector3(transform.position.x, character.transform.position.y, character.transform.position.z);
            }
        }
    }
}
