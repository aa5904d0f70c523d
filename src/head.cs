/*
 * When enabled, turns this transform each frame to face the target, with roll negated, then adds a
 * fixed euler offset.
 */
using UnityEngine;

public class head : MonoBehaviour {

	public Transform target ;
	public Vector3 addvector ;
	public bool isenabled;

	public float clamprotation =10.0f;

	/// <summary>
	/// LateUpdate runs after animation, so this rotation replaces whatever the animator posed that
	/// frame.
	/// </summary>
	void LateUpdate () {
		if (isenabled) {
			Vector3 relativePos = target.transform.position - transform.position ;
			Quaternion rot = Quaternion.LookRotation (relativePos, Vector3.up);
			Vector3 eulers = new Vector3 (rot.eulerAngles.x, rot.eulerAngles.y, -rot.eulerAngles.z);
			transform.eulerAngles = eulers + addvector ;
		}
	}
}
