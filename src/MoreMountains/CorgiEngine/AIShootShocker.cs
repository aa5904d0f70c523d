/*
 * Close-range enemy AI that turns on a child damage area when it sees a target. The area stays on
 * for ActiveDuration seconds and the attack repeats when the cooldown ends. Start finds the child
 * StaminaWeaponDamageOnTouch, copies DamageCaused into it and hides it. While the area is active,
 * each update nudges it by a tiny offset.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
public class AIShootShocker : AIShootOnSightExtended

{

	public StaminaWeaponDamageOnTouch damageArea;
	public int DamageCaused;

	public float ActiveDuration = 2;

	public AudioClip ShootSfx;

	bool movedRight;

	protected override void Start ()
	{
		base.Start ();
		// Requires a StaminaWeaponDamageOnTouch in the children.
		damageArea = GetComponentInChildren<StaminaWeaponDamageOnTouch> ();
		damageArea.DamageCaused = DamageCaused;
		damageArea.gameObject.SetActive (false);
	}



	private void OnDestroy()
	{
		// Removes the update callback so the manager stops calling this object once it is
		// destroyed.
		CollectedUpdateManager.Instance.UnregisterUpdateCallback(UpdateHandler);
	}

	protected override void UpdateHandler()
	{
		base.UpdateHandler ();

		if (damageArea.gameObject.activeSelf)
		{
			Jiggle();
		}
	}


	protected override void AttackBehaviour()
	{

		// Casts its own ray only when _raycast holds no hit.
		if (!_raycast)
		{
		_direction = !_character.IsFacingRight ? Vector2.right : Vector2.left;
		_raycastOrigin.x = _character.IsFacingRight ? transform.position.x + RaycastOriginOffset.x : transform.position.x - RaycastOriginOffset.x;
		_raycastOrigin.y = transform.position.y + RaycastOriginOffset.y;
		_raycast = MMDebug.RayCast (_raycastOrigin, _direction, ShootDistance, TargetLayerMask, Color.yellow, true);
		}

		if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
		{
		// Turns the area off on death, even in the middle of an active window.
		damageArea.gameObject.SetActive(false);
		}

		if (_raycast
			&& _attackCooldownLeft<=0
			&& (_character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead))
		{
			damageArea.gameObject.SetActive(true);
			_attackCooldownLeft = attackCooldown;
			if (ShootSfx!=null){PersistentSingleton<SoundManager>.Instance.PlaySound(ShootSfx, transform.position, 0f, false);}
			// The coroutine switches the area off after ActiveDuration, however long the attack
			// cooldown is.
			StartCoroutine(DeactivateShock());
		}
	}

	/// <summary>
	/// Alternates shifts of 0.0001 right and left, so the area's position returns to where it was
	/// every two updates.
	/// </summary>
	protected virtual void Jiggle()
	{

			if (movedRight)
			{
			damageArea.transform.position +=Vector3.left*0.0001f;
			movedRight=false;
			}
			else
			{
			damageArea.transform.position +=Vector3.right*0.0001f;
			movedRight=true;
			}
	}





		
	private IEnumerator DeactivateShock()
	{
		yield return new WaitForSeconds(ActiveDuration);
		damageArea.gameObject.SetActive(false);
	}

}
}
