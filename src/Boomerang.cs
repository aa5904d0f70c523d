/*
 * Slows the Projectile by Rate per second until its speed drops below zero, then flips it, sets
 * speed to 1, speeds it up again and makes it sink one unit per second.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
public class Boomerang : MonoBehaviour {

	Projectile projectile;
	public float Rate = 2;
	int sign = -1;
	// Use this for initialization
	void Start () {
		projectile = GetComponent<Projectile>();
	}
	
	// Update is called once per frame
	void Update () {
		projectile.Speed += Time.deltaTime * Rate * sign;
		if(projectile.Speed < 0 ){
			projectile.Speed = 1;
			projectile.Flip();
			projectile.Direction = new Vector3(projectile.Direction.x * -1,projectile.Direction.y,projectile.Direction.z);
			sign = 1;
		}
		if(sign == 1) transform.position -= Vector3.up*Time.deltaTime;
	}
}
