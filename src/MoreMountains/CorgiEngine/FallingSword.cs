using UnityEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using MoreMountains.Feedbacks;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this script to a falling object; when it hits something without health it shakes the camera, spawns an effect and activates its damage area
	/// </summary>
	[AddComponentMenu("Corgi Engine/Character/Damage/StaminaWeaponDamageOnTouch")]
	public class FallingSword : MonoBehaviour
	{
        public GameObject Effect;

        public GameObject DamageArea;

        [Header("Targets")]
        /// the layers that will be damaged by this object
        public LayerMask TargetLayerMask;
        /// whether or not this object should be disabled on damage (useful for one time traps for example)
        public bool DisablesOnDamage = false;

        /// <summary>
        /// Not read by this class; the object is destroyed 2 s after its first impact
        /// instead.
        /// </summary>
        public int LifeTime;

		/// The amount of health to remove from the player's health
		[Header("Damage Caused")]
		public int DamageCaused = 10;
		
		protected Vector2 _lastPosition;
		protected Vector2 _velocity;
		protected Vector2 _knockbackForce;
		protected float _startTime;
		protected Health _colliderHealth;
		protected CorgiController _corgiController;
		protected CorgiController _colliderCorgiController;
		protected Health _health;
		protected List<GameObject> _ignoredGameObjects;
		/// <summary>
		/// Keeps the base damage so RestoreDamageBeforeCombos can undo changes to DamageCaused.
		/// </summary>
		protected int _initialDamage;
        public Vector2 effectArea;

        protected Vector3 _initialPos;

        protected float tick;

        bool movedRight;
		
		/// <summary>
		/// Initialization
		/// </summary>
		protected virtual void Awake()
		{
			_ignoredGameObjects = new List<GameObject> ();

			_health = this.GetComponent<Health>();
			if (_health==null)
			{
				_health = this.GetComponentInParent<Health>();
			}
			_corgiController = this.GetComponent<CorgiController>();
            // Not read by this class.
            _initialPos = Vector3.zero;
			_initialDamage = DamageCaused;
		}

        /// <summary>
        /// Sets both the current and the restore value, so a later restore returns to this damage.
        /// </summary>
        public void SetInitialDamage(int dmg)
        {
            DamageCaused = dmg;
            _initialDamage = DamageCaused;
        }

		/// <summary>
		/// On enable we set our start time
		/// </summary>
		protected virtual void OnEnable()
		{
			_startTime = Time.time;
		}

		/// <summary>
		/// On Update we compute our damages' velocity
		/// </summary>
		protected virtual void Update()
		{
			ComputeVelocity();
		}

        /// <summary>
        /// Adds an object to the ignore list
        /// </summary>
        /// <param name="newIgnoredGameObject"></param>
        public virtual void IgnoreGameObject(GameObject newIgnoredGameObject)
		{
			_ignoredGameObjects.Add (newIgnoredGameObject);
		}
		
		/// <summary>
		/// Stops ignoring the corresponding object
		/// </summary>
		/// <param name="ignoredGameObject"></param>
		public virtual void StopIgnoringObject(GameObject ignoredGameObject)
		{
			_ignoredGameObjects.Remove (ignoredGameObject);
		}

        /// <summary>
        /// Clears the ignore list.
        /// </summary>
        public virtual void ClearIgnoreList()
		{
			_ignoredGameObjects.Clear ();
		}

        /// <summary>
        /// Computes the current velocity of the object
        /// </summary>
        protected virtual void ComputeVelocity()
		{
			// we compute the current speed
			_velocity = (_lastPosition - (Vector2)this.transform.position) / Time.deltaTime;
			// we store the current position for the next frame
			_lastPosition = this.transform.position;

            // Nudges the object 0.0001 left or right on alternate frames, so its net position
            // never drifts.
            if (movedRight)
            {
                this.transform.position += Vector3.left * 0.0001f;
                movedRight = false;
            }
            else
            {
                this.transform.position += Vector3.right * 0.0001f;
                movedRight = true;
            }
		}
		
		/// <summary>
		/// Resets damage to inital value
		/// </summary>
		public void RestoreDamageBeforeCombos()
		{
			DamageCaused = _initialDamage;
		}
		
		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			Colliding (collider);
		}

        /// <summary>
        /// When colliding with something on the target layers that has no health, we trigger the impact
        /// </summary>
        /// <param name="collider"></param>
        protected virtual void Colliding(Collider2D collider)
		{
            // A disabled component still gets trigger callbacks, so this stops repeat impacts once
            // DisablesOnDamage has turned it off.
            if(!isActiveAndEnabled)
                return;

            if (_ignoredGameObjects.Contains (collider.gameObject)) 
			{
				return;
			}
			if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
			{
				return;
			}
			_colliderHealth=collider.gameObject.GetComponent<Health>();

			// Only things without a Health trigger the impact; hitting a damageable target does
			// nothing here except the optional disable below.
			if (_colliderHealth == null)
			{
				OnCollideWithNonDamageable ();
			}

            // if we want this object to be disabled on collision, we do it
            if (DisablesOnDamage)
            {
                this.enabled = false;
            }
		}

        /// <summary>
        /// Needs a main camera with a CameraShake component, and assigned Effect and DamageArea
        /// references.
        /// </summary>
        public virtual void OnCollideWithNonDamageable()
        {
            GameObject camera = Camera.main.gameObject;

            camera.GetComponent<CameraShake>().Shake(0.2f, 0.2f);

            GameObject crash = Instantiate(Effect);
            crash.transform.position = this.transform.position;

            DamageArea.SetActive(true);

            // The 2 s delay leaves the damage area active for that long before the whole object
            // goes away.
            Destroy(this.gameObject, 2f);
		}
	}
}
