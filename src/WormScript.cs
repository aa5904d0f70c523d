/*
 * Maps keyboard keys to Animator bool parameters on the assigned animator.
 */
using UnityEngine;

public class WormScript : MonoBehaviour {

	public Animator anim;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.D))
			anim.SetBool ("id", true);
		if(Input.GetKeyDown(KeyCode.I))
			anim.SetBool ("di", true);
		if(Input.GetKeyDown(KeyCode.S))
			anim.SetBool ("ii", true);

		// Each remaining key sets its bool true on the frame it is pressed and false on the frame
		// it is released. The animator therefore sees the state exactly as long as the key is
		// held.
		if(Input.GetKeyDown(KeyCode.Q))
			anim.SetBool ("a1", true);
		if(Input.GetKeyUp(KeyCode.Q))
			anim.SetBool ("a1", false);
		if(Input.GetKeyDown(KeyCode.W))
			anim.SetBool ("a2", true);
		if(Input.GetKeyUp(KeyCode.W))
			anim.SetBool ("a2", false);
		if(Input.GetKeyDown(KeyCode.E))
			anim.SetBool ("a3", true);
		if(Input.GetKeyUp(KeyCode.E))
			anim.SetBool ("a3", false);
		if(Input.GetKeyDown(KeyCode.R))
			anim.SetBool ("a4", true);
		if(Input.GetKeyUp(KeyCode.R))
			anim.SetBool ("a4", false);

		if(Input.GetKeyDown(KeyCode.K))
			anim.SetBool ("d1", true);
		if(Input.GetKeyUp(KeyCode.K))
			anim.SetBool ("d1", false);
		if(Input.GetKeyDown(KeyCode.L))
			anim.SetBool ("d2", true);
		if(Input.GetKeyUp(KeyCode.L))
			anim.SetBool ("d2", false);

		if(Input.GetKeyDown(KeyCode.H))
			anim.SetBool ("h1", true);
		if(Input.GetKeyUp(KeyCode.H))
			anim.SetBool ("h1", false);
		if(Input.GetKeyDown(KeyCode.J))
			anim.SetBool ("h2", true);
		if(Input.GetKeyUp(KeyCode.J))
			anim.SetBool ("h2", false);



	}
}
