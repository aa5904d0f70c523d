/*
 * Moves a character each frame. While it is grounded, the horizontal and vertical axes become a
 * velocity in the object's own facing, and keys fire animator triggers. Gravity is added before
 * CharacterController.Move. The axis values cached in Update go to the speedv and speedh floats in
 * FixedUpdate.
 */
using UnityEngine;

public class GhoulAnimationController : MonoBehaviour {

	private Animator ghoulAnimator ;
	private float h;
	private float v;
	public ParticleSystem emitterl;
	public ParticleSystem emitterr;
	public float speed= 2f;
	public float jumpSpeed= 8f;
	public float gravity =20f;
	private Vector3 moveDirection= Vector3.zero;
	public CharacterController controler;
	private int RRA;

	// Use this for initialization
	void Start () {
		ghoulAnimator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity is rebuilt only on the ground, so in the air the last horizontal velocity
		// carries on and only y changes.
		if (controler.isGrounded) {
			moveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
			moveDirection = transform.TransformDirection (moveDirection);
			moveDirection = moveDirection * speed;
			// With jumpSpeed 8 and gravity 20, the upward speed reaches zero after 0.4 seconds.
			if (Input.GetButton ("Jump")) {
				moveDirection.y = jumpSpeed;
			
			}
			h = Input.GetAxis ("Horizontal");
			v = Input.GetAxis ("Vertical");


		}


		if (Input.GetKeyDown (KeyCode.Q)) {
			ghoulAnimator.SetTrigger ("Walk");
		}
		if (Input.GetKeyDown (KeyCode.E)) {
			ghoulAnimator.SetTrigger ("Idle2");
		}
		if (Input.GetKeyDown (KeyCode.T)) {
			ghoulAnimator.SetTrigger ("FallGround");
		}
		if (Input.GetKeyDown (KeyCode.U)) {
			ghoulAnimator.SetTrigger ("Roar");
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			ghoulAnimator.SetTrigger ("Hit");
		}
		if (Input.GetKeyDown (KeyCode.Y)) {
			ghoulAnimator.SetTrigger ("Up1");
		}
		if (Input.GetKeyDown (KeyCode.Keypad4)) {
			ghoulAnimator.SetTrigger ("Attack3");
		}
		if (Input.GetKeyDown (KeyCode.Space)) {
			ghoulAnimator.SetTrigger ("Attack2");
		}
		if (Input.GetKeyDown (KeyCode.Keypad5)) {
			ghoulAnimator.SetTrigger ("Attack2");
		}
		if (Input.GetKeyDown (KeyCode.Keypad3)) {
			ghoulAnimator.SetTrigger ("Attack1");
		}

		// This runs on the ground too, where y was just reset to 0, so the controller keeps a
		// small downward push into the ground.
		moveDirection.y -= gravity * Time.deltaTime;
		controler.Move (moveDirection * Time.deltaTime);

		}
	void FixedUpdate(){

		ghoulAnimator.SetFloat ("speedv", v);
		ghoulAnimator.SetFloat ("speedh", h);
	
	}
}
