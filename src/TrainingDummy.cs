/*
 * Animates a dummy from its Character's movement state and pulses a child
 * StaminaWeaponDamageOnTouch on a timer. While Hit, the dummy wobbles back and forth, and while
 * Attacking, it spins.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class TrainingDummy : MonoBehaviour
{
    private Character _character;
    private StaminaWeaponDamageOnTouch sw;

    private bool _isHit;
    public bool RotateY;
    public bool RotateZ = true;
    int angle;
    int dir = 1;
    float timeToSwing;

    // Start is called before the first frame update
    void Start()
    {
        // The Character may sit on this object or on a parent. Update reads it with no null check,
        // so one must exist.
        _character = this.GetComponent<Character>();
        if (_character == null)
        {
            _character = this.GetComponentInParent<Character>();

        }
    }

    // Update is called once per frame
    void Update()
    {
        timeToSwing += Time.deltaTime;

        // The weapon is looked up every frame until it is found, so a child added after Start is
        // still picked up.
        if(sw == null) {
            sw = GetComponentInChildren<StaminaWeaponDamageOnTouch>();
        }

        if (sw != null) {
            // In each cycle the weapon is enabled from 0 to 0.1 s, disabled by 0.3 s, and enabled
            // again once the timer passes 1.5 s and restarts.
            if(timeToSwing > .1f && timeToSwing < .3f) {
                sw.enabled = false;
            }
            if(timeToSwing > 1.5f) {
                sw.enabled = true;
                timeToSwing = 0;
            }
        }

        if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Hit)
        {
            // angle climbs from 1 to 10, then resets to 0 as dir flips. The per-frame tilt step,
            // angle*dir*0.2, therefore ramps up to 2 degrees and swaps sign every 11 frames.
            if (angle < 10)
            {
                angle++;
            }
            else
            {
                angle = 0;
                dir *= -1;
            }
            if (RotateZ)
            {
                this.transform.Rotate(new Vector3(0, Time.deltaTime * 400, (angle * dir) * .2f));
            }
            if (RotateY)
            {
                this.transform.Rotate(new Vector3(0, (angle * dir) * .2f, 0));
            }
        }
        if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Attacking)
        {
            if (RotateZ)
            {
                // A two-argument Vector3 leaves z at 0, so RotateZ spins about Y at 500 degrees
                // per second here, while RotateY spins about Z.
                this.transform.Rotate(new Vector3(0, Time.deltaTime * 500));
            }
            if (RotateY)
            {
                this.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 150));
            }
            
        }
        
    }
}
