using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>
/// Spear trap collider, toggled by EnableSpear and DisableSpear, for example from animation events.
/// </summary>
public class SpearHotpoint : MonoBehaviour
{

    private Collider2D _collider;

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<Collider2D>();
    }
    public void EnableSpear(){
        _collider.enabled = true;
    }
    public void DisableSpear(){
        _collider.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Character player = collider.GetComponent<Character>();
        if (player != null)
        {
            // if what we're colliding with is a playable character, we incapacitate it
            if (player.CharacterType == Character.CharacterTypes.Player)
            {
                // Hitting the player incapacitates them for 1 second and widens the box to 4x1.
                player.GetComponent<Health>().Incapacitate(1f, false);
                GetComponent<BoxCollider2D>().size = new Vector2(4,1);
            }
        }
    }
	protected virtual void OnTriggerStay2D (Collider2D collider)
	{
        Character player = collider.GetComponent<Character>();
        if(player != null){
            if (player.CharacterType == Character.CharacterTypes.Player)
            {
                // Pins the player's x to the spear while they stay in the trigger.
                player.transform.position = new Vector3(this.transform.position.x, player.transform.position.y, player.transform.position.z);
            }
        }
	}
}
