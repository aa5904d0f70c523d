/*
 * Counts down Delay while Prison is inactive, then activates Prison and hides Warning; every frame
 * it also nudges its own position back and forth.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class SpearPrison : MonoBehaviour {
	public GameObject Prison;
	public GameObject Warning;
	public float Delay = 1.5f;

	private StaminaWeaponDamageOnTouch swd;
	bool movedRight;
	void Start () {
	}
	void Update () {
		if(Prison.activeSelf == false) {
			// Delay is never reset, so if Prison is deactivated later it is reactivated on the
			// next frame.
			if (Delay > 0) {
				Delay -= Time.deltaTime;
			} else {
				Prison.SetActive(true);
				Warning.SetActive(false);
			}
		}
		Jiggle ();
	}

	/// <summary>
	/// The alternating 0.0001 shifts cancel out every two frames, so the object does not drift.
	/// </summary>
	protected virtual void Jiggle() {
		if (movedRight) {
			transform.position += Vector3.left *0.0001f;
			movedRight = false;
		}
		else {
			transform.position += Vector3.right *0.0001f;
			movedRight = true;
		}
	}
}
