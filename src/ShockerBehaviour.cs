/*
 * Cycles a damage area on and off. The area stays on for ActiveTime seconds, then off for Cooldown
 * seconds, and then both timers reset and it is switched back on. With 2 and 3, the area is live
 * for two seconds out of every five.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class ShockerBehaviour : MonoBehaviour
{
	public StaminaWeaponDamageOnTouch damageArea;
	public int DamageCaused;

	public float ActiveTime;
	public float Cooldown;
	
	private float _bt;
	private float _bc;

	void Start()
	{
		damageArea.DamageCaused = DamageCaused;
	}

	void Update()
	{

		if (_bt < ActiveTime)
		{
			_bt += Time.deltaTime;
		}

		if (_bt >= ActiveTime)
		{
			_bc += Time.deltaTime;
			damageArea.gameObject.SetActive(false);
		}

		if (_bc >= Cooldown)
		{
			_bt = 0;
			_bc = 0;
			damageArea.gameObject.SetActive(true);
		}
	}
}
