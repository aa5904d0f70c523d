/*
 * Switches a beam on and off: the line and hotpoint show for BeamTime seconds, hide for
 * BeamCooldown seconds, then both timers reset.
 */
using UnityEngine;

public class LaserManager : MonoBehaviour {

	public LaserHeadMover hotpoint; 
	 
	public float BeamTime;
	public float BeamCooldown; 
	float _bt;
	float _bc;

	LineRenderer _line;
	// Use this for initialization
	void Start () {
		_line = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		if(_bt < BeamTime)
		{
			_bt += Time.deltaTime;
		}
		// Example: BeamTime 2, BeamCooldown 1 gives 2s on and 1s off. Turning the hotpoint off
		// also runs its OnDisable, which stops its loop sound.
		if(_bt >= BeamTime )
		{
			_bc += Time.deltaTime;
			_line.enabled = false;
			hotpoint.gameObject.SetActive(false);
		}
		
		if(_bc >= BeamCooldown)
		{
			_bt = 0;
			_bc = 0;
			hotpoint.gameObject.SetActive(true);
			_line.enabled = true;
		}
	}
} 
