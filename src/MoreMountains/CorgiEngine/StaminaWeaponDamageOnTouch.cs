using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using System.Linq;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// This class will allow anything to cause damage to the player using OnTriggerEnter2D
	/// It requires a 2D collider (not trigger)
	/// This script does not extend Interactable, handle with care.
	/// </summary>

	[AddComponentMenu("Corgi Engine/Character/Damage/StaminaWeaponDamageOnTouch")]
	public class StaminaWeaponDamageOnTouch : MonoBehaviour
	{

		public enum KnockbackStyles { NoKnockback, SetForce, AddForce }

		[Header("Targets")]
		[Information("This component will make your object cause damage to objects that collide with it. Here you can define what layers will be affected by the damage (for a standard enemy, choose Player), how much damage to give, and how much force should be applied to the object that gets the damage on hit. You can also specify how long the post-hit invincibility should last (in seconds).",InformationAttribute.InformationType.Info,false)]
		public LayerMask TargetLayerMask;
		public bool DisablesOnDamage;
		public int LifeTime;
		public bool NoInterrupt;

		[Header("Damage Caused")]
		public int DamageCaused = 10;
		public KnockbackStyles DamageCausedKnockbackType = KnockbackStyles.SetForce;
		public Vector2 DamageCausedKnockbackForce = new Vector2(10f, 2f);
		public float InvincibilityDuration = 0.5f;

		[Header("Damage Taken")]
		[Information("After having applied the damage to whatever it collided with, you can have this object hurt itself. A bullet will explode after hitting a wall for example. Here you can define how much damage it'll take every time it hits something, or only when hitting something that's damageable, or non damageable. Note that this object will need a Health component too for this to be useful.",InformationAttribute.InformationType.Info,false)]
		public int DamageTakenEveryTime;
		public int DamageTakenDamageable;
		public int DamageTakenNonDamageable;
		public KnockbackStyles DamageTakenKnockbackType;
		public Vector2 DamageTakenKnockbackForce = Vector2.zero;
		public float DamageTakenInvincibilityDuration = 0.5f;
		public bool DamageEveryTick;
		protected Vector2 _lastPosition;
		protected Vector2 _velocity;
		protected Vector2 _knockbackForce;
		protected float _startTime;
		protected Health _colliderHealth;
		protected CorgiController _corgiController;
		protected CorgiController _colliderCorgiController;

		protected Health _health;
		protected List<GameObject> _ignoredGameObjects;
		protected int _initialDamage;
		public StaminaMeleeWeapon SourceMeleeWeapon;
		public Vector2 effectArea;
		protected Vector3 _initialPos;

		protected float tick;

		/// <summary>
		/// On awake, we store our associated health system and our character controller
		/// </summary>
		protected virtual void Awake()
		{
			_ignoredGameObjects = new List<GameObject>();
			_health = this.gameObject.GetComponent<Health>();
			if (_health == null)
			{
				_health = this.gameObject.GetComponentInParent<Health>();
			}
			_corgiController = this.gameObject.GetComponent<CorgiController>();
			_initialPos = Vector3.zero;
			// Captures the inspector value as the base until SetInitialDamage replaces it.
			_initialDamage = DamageCaused;
		}

		public void SetInitialDamage(int dmg) {
			
			// Sets both current and base damage, so RestoreDamageBeforeCombos later returns to
			// dmg.
			DamageCaused = dmg;
			_initialDamage = DamageCaused;
		}
		protected virtual void OnEnable()
		{
			_startTime = Time.time;
		}

		/// <summary>
		/// On update we store our velocity
		/// </summary>
		protected virtual void Update()
		{
			ComputeVelocity();

			// LifeTime counts whole seconds, and the leftover of each tick is dropped. With 3,
			// self damage of DamageTakenDamageable is applied, without knockback, after slightly
			// over 3 seconds. A value of 0 or less never expires.
			if (LifeTime > 0)
			{
				tick += Time.deltaTime;
				if (tick >= 1)
				{
					LifeTime--;
					if (LifeTime <= 0)
					{
						SelfDamage(DamageTakenDamageable, true);
					}	

					tick = 0;
				}
			}
		}

		/// <summary>
		/// Adds a game object to the ignore list
		/// </summary>
		/// <param name="newIgnoredGameObject">New ignored game object.</param>
		public virtual void IgnoreGameObject(GameObject newIgnoredGameObject)
		{
			_ignoredGameObjects.Add(newIgnoredGameObject);
		}

		/// <summary>
		/// Removes a game object from the ignore list
		/// </summary>
		/// <param name="ignoredGameObject">Ignored game object.</param>
		public virtual void StopIgnoringObject(GameObject ignoredGameObject)
		{
			_ignoredGameObjects.Remove(ignoredGameObject);
		}

		/// <summary>
		/// Clears the ignore list.
		/// </summary>
		public virtual void ClearIgnoreList()
		{
			_ignoredGameObjects.Clear();
		}

		/// <summary>
		/// Computes the velocity of the object this component is attached to
		/// </summary>
		protected virtual void ComputeVelocity()
		{
			// Previous minus current position, so the sign is the reverse of the displacement. The
			// first frame measures from the zero default of _lastPosition.
			_velocity = (_lastPosition-(Vector2)this.transform.position)/Time.deltaTime;
			_lastPosition = (Vector2)this.transform.position;

			// The ±0.0001 nudge happens after _lastPosition is stored, and it cancels out over two
			// frames.
			if (movedRight) {
				transform.position += Vector3.left *0.0001f;
				movedRight = false;
			}
			else {
				transform.position += Vector3.right *0.0001f;
				movedRight = true;
			}
		}
		bool movedRight;
		private void Jiggle() {
			if (movedRight) {
				transform.position += Vector3.left *0.0001f;
				movedRight = false;
			}
			else {
				transform.position += Vector3.right *0.0001f;
				movedRight = true;
			}
		}

		/// <summary>
		/// While staying in contact, applies damage once per second if damage every tick is enabled
		/// </summary>
		/// <param name="collider">Other.</param>
		public virtual void OnTriggerStay2D(Collider2D collider)
		{

			// One timer serves every overlapping collider. Each call adds deltaTime, and whichever
			// contact crosses 1 second is hit.
			if (DamageEveryTick) {
				
				damageTick += Time.deltaTime;
				if (damageTick >= 1)
				{
					Colliding(collider);
					damageTick = 0;
				}
			}
		}
		float damageTick;
		/// <summary>
		/// Restores the damage caused to its initial value
		/// </summary>
		public void RestoreDamageBeforeCombos() {
			DamageCaused = _initialDamage;
		}
		/// <summary>
		/// When we collide with something, we check if it's a shootable object, and apply damage to it if it is
		/// </summary>
		/// <param name="collider">Other.</param>
		public virtual void OnTriggerEnter2D(Collider2D collider)
		{			
			Colliding(collider);
		}

		/// <summary>
		/// Readies the weapon to deal something if it hits a damageable thing
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void Colliding(Collider2D collider)
		{
			// Trigger callbacks still reach a disabled component, so this stops one that
			// DisablesOnDamage has turned off.
			if (!this.isActiveAndEnabled)
				return;
			// if the object we're colliding with is on our ignore list, we do nothing and exit
			if (_ignoredGameObjects.Contains(collider.gameObject))
			{
				return;
			}
			// if what we're colliding with isn't part of the target layers, we do nothing and exit
			if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
			{
				return;
			}
			// we try to get a Health component.
			_colliderHealth = collider.gameObject.GetComponent<Health>();
			// If that component exists... 
			if (_colliderHealth != null)
			{
				// If the object we're colliding with has a Health component, we set it its new health value
				if (_colliderHealth.CurrentHealth > 0)
				{
					
					OnCollideWithDamageable(_colliderHealth);
				}
			}
			else
			{
				OnCollideWithNonDamageable();
			}

			// we check if we need to disable the object
			if (DisablesOnDamage)
			{
				// we desactivate our object
				this.enabled = false;
			}
		}
	
	
		/// <summary>
		/// If we've collided with something on the target layers, we push it and make it bleed
		/// </summary>
		/// <param name="health">Health.</param>
		protected virtual void OnCollideWithDamageable (Health health)
		{
			_colliderCorgiController = health.gameObject.GetComponentNoAlloc<CorgiController>();

			// KnockBack
			if ((_colliderCorgiController != null) && (DamageCausedKnockbackForce != Vector2.zero) && !_colliderHealth.Invulnerable)
			{
				// The push goes against the sign of the summed x velocity, while the vertical
				// force is always applied as set. Speed (3,0) plus _velocity (-1,0) sums to x = 2,
				// giving force x = -DamageCausedKnockbackForce.x. Mathf.Sign(0) is 1, so a zero
				// sum pushes toward negative x.
				Vector2 totalVelocity = _colliderCorgiController.Speed + _velocity;
				_knockbackForce.x = -1f * Mathf.Sign(totalVelocity.x) * DamageCausedKnockbackForce.x;
				_knockbackForce.y = DamageCausedKnockbackForce.y;

				if (DamageCausedKnockbackType == KnockbackStyles.SetForce)
				{
					_colliderCorgiController.SetForce(_knockbackForce);
				}
				if (DamageCausedKnockbackType == KnockbackStyles.AddForce)
				{
					_colliderCorgiController.AddForce(_knockbackForce);
				}
			}
			// we apply our damage to whatever we collided with
			if (!_colliderHealth.Invulnerable ) {
				
				_colliderHealth.Damage (DamageCaused, this.gameObject, InvincibilityDuration, InvincibilityDuration, NoInterrupt);
				// take self damage
				SelfDamage (DamageTakenEveryTime + DamageTakenDamageable, false);
			}
		}
		
		/// <summary>
		/// If we've collided with something that's not on the target layer, we may still apply self damage
		/// </summary>
		public virtual void OnCollideWithNonDamageable()
		{
			_colliderCorgiController = null;
			SelfDamage (DamageTakenEveryTime + DamageTakenNonDamageable, false);
		}

		/// <summary>
		/// Applies self damage, and knockback if needed.
		/// </summary>
		/// <param name="damage">Damage.</param>
		protected virtual void SelfDamage (int damage, bool ticker = false)
		{
			// Totals of zero or less are ignored, so leaving every DamageTaken field at 0 means no
			// self damage.
			if (damage <= 0)
			{
				return;
			}

			if (_health != null)
			{
				_health.Damage (damage, this.gameObject, 0f, DamageTakenInvincibilityDuration, false);
			}

			// The lifetime expiry path stops here and applies no knockback.
			if (ticker)
				return;
			// KnockBack
			if (_corgiController!=null)
			{
				Vector2 totalVelocity = (_colliderCorgiController != null ? _colliderCorgiController.Speed : Vector2.zero) + _velocity;
				// Both axes are pushed against the sign of the summed velocity, which uses the
				// controller of what was hit, if it has one. Zero counts as positive.
				Vector2 knockbackForce = new Vector2 (     -1f * Mathf.Sign (totalVelocity.x) * DamageTakenKnockbackForce.x,     -1f * Mathf.Sign (totalVelocity.y) * DamageTakenKnockbackForce.y);
				if (DamageTakenKnockbackType == KnockbackStyles.SetForce)
				{
					_corgiController.SetForce(knockbackForce);
				}
				if (DamageTakenKnockbackType == KnockbackStyles.AddForce)
				{
					_corgiController.AddForce(knockbackForce);
				}
			}
		}
	}
}
