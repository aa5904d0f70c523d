using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// This homing projectile will head towards a target on instantiation. Unless TrueHoming is set, it won't modify its direction after.
	/// </summary>
	public class HomingProjectile : Projectile	
	{
		/// the target's transform
		protected Transform _playerTransform;
		public bool TrueHoming;
		private float dirY;
		private float dirX;
		protected Vector3 _playerPos;
		protected Vector3 _initialPos;

		/// <summary>
		/// On init we get our target to look at and set ourselves turned to it
		/// </summary>
		protected override void Initialization()
		{
			base.Initialization();
			_initialPos = transform.position;
			_playerTransform = LevelManager.Instance.Players[0].transform;
			dirY = 0f;

			// Within 2 units vertically dirY stays 0, so the shot travels flat.
			if(transform.position.y - _playerTransform.position.y > 2f)
			{
				 dirY = -1;
			}
			else if(transform.position.y - _playerTransform.position.y < -2f)
			{
				 dirY = 1;
			}

			dirX = transform.position.x - _playerTransform.position.x > 0f?-1:1;

			_playerPos = _playerTransform.position;
		}

		/// <summary>
		/// Called every frame, moves the projectile forwards
		/// </summary>
		public override void Movement()
		{
			//targeting the player
			_playerTransform = LevelManager.Instance.Players[0].transform;
			if(TrueHoming)
			{
				dirY = 0f;

				if(transform.position.y - _playerTransform.position.y > 2f)
				{
					 dirY = -1;
				}
				else if(transform.position.y - _playerTransform.position.y < -2f)
				{
					 dirY = 1;
				}

				dirX = transform.position.x - _playerTransform.position.x > 0f?-1:1;

				// Diagonal directions aren't normalized, so they move about 1.41 times faster.
				Direction = new Vector3(dirX, dirY, 0);

				_movement = Direction * (Speed/10f) * Time.deltaTime;

				transform.Translate(_movement);

				Speed += Acceleration * Time.deltaTime;
			}
			else
			{
				// Each frame covers a fraction dt*Speed/10 of the remaining gap, so the projectile
				// slows as it nears the snapshot point; Speed 10 at dt 0.02 closes 2% per frame.
				transform.position = Vector3.Lerp(transform.position, _playerPos, Time.deltaTime * Speed/10f);

				// Stamina damage fires on every frame the projectile stays within 1 unit.
				if(Vector3.Distance(transform.position, _playerPos) < 1f)
				{
					GetComponent<StaminaWeaponDamageOnTouch>().OnCollideWithNonDamageable(); //take stamina damage
				}
			}
		}
	}
}
