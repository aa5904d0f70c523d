/*
 * Animates a hook. Each frame the rope's x scale grows by 4 per second up to 4 and then shrinks
 * back to 0, with the hook point kept at -7.5 times the scale along local x (about -30 at full
 * reach). At 0 it tells the parent CharacterHook to end the hook and destroys itself. HookHotpoint
 * can switch it to shrinking early when it touches a player.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class Hook : MonoBehaviour
{
    public GameObject Rope;
    public GameObject HookPoint;
    public bool extend;
    public bool shrink;
    private float hookScale;
    
    // Start is called before the first frame update
    void Start()
    {
        extend = true;
        hookScale = 0;
        Rope.transform.localScale = new Vector3(hookScale, 1, 1);
        HookPoint.transform.localPosition = new Vector3(-7.5f*hookScale, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (extend)
        {
            // The last growing step can pass 4 slightly; the switch to shrinking happens on the
            // following frame.
            if (hookScale < 4)
            {
                hookScale += (Time.deltaTime * 4);
                Rope.transform.localScale = new Vector3(hookScale, 1, 1);
                HookPoint.transform.localPosition = new Vector3(-7.5f * hookScale, 0, 0);
            }
            else
            {
                extend = false;
                shrink = true;
            }
        }
        else if (shrink)
        {
            if (hookScale > 0)
            {
                // Marked on every shrinking frame, including a retract with nothing caught.
                GetComponentInParent<CharacterHook>().hookedSomething = true;
                hookScale -= (Time.deltaTime * 4);
                Rope.transform.localScale = new Vector3(hookScale, 1, 1);
                HookPoint.transform.localPosition = new Vector3(-7.5f * hookScale, 0, 0);
            }
            else
            {
                GetComponentInParent<CharacterHook>().EndHook();
                extend = true;
                shrink = false;
                Destroy(this.gameObject);
            }
        }
    }
}
