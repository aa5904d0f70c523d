using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Add this ability to a character and it'll be able to leap forward and strike, with a force you can set in the inspector
	/// This ability requires an animator, CorgiController and a CharacterHandleStaminaWeapon 
	/// </summary>
	[RequireComponent(typeof(CharacterHandleStaminaWeapon))]
	public class CharacterLeapAttack : CharacterAbility 
	{
		protected CharacterHorizontalMovement _characterHorizontalMovement;
		protected float _startTime;
		protected Vector3 _initialPosition;
		protected float _rollDirection;
		protected float _distanceTraveled;
		protected float _computedRollForce;
		protected Character _player;

		[Header("LeapAttack")]
		public float LeapDistance = 3.0f;
		public float LeapForce = 40.0f;
		public float LeapVerticalForce = 20.0f;
		public float AbilityCooldown = 1.0f;

		protected bool _shouldKeepLeaping = true;

        public override string HelpBoxText()
        {
            return "MOB ABILITY - Leap attack";
        }
		/// <summary>
		/// On initialization, we grab our horizontal movement and the player
		/// </summary>
		protected override void Initialization()
		{
			base.Initialization ();
			_characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();

            // The first player is cached once at initialization, so a player that is replaced
            // later is not picked up.
            _player = LevelManager.Instance.Players[0].GetComponent<Character>();
		}

		protected override void HandleInput()
		{

		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
		}

        public virtual void StartLeap()
        {
			// Forces are zeroed before the warmup, so the leap starts from rest.
			_controller.SetVerticalForce(0);
            _controller.SetHorizontalForce(0);
            _chsw.PoisedToShoot = true;

            PlayAbilityStartSfx();
            PlayAbilityUsedSfx();

            StartCoroutine(LeapWarmup());
        }

        protected IEnumerator LeapWarmup()
        {
			_movement.ChangeState(CharacterStates.MovementStates.Rolling);
			// The total warmup is 0.55 seconds in the Rolling state before the leap begins.
			yield return new WaitForSeconds(.5f);
            yield return new WaitForSeconds(0.05f);
            StartCoroutine(Leap());
        }

		/// <summary>
		/// Makes the character leap along a certain distance, then strike
		/// </summary>
		protected virtual IEnumerator Leap()
		{
			if (!AbilityPermitted // if the ability is not permitted
			    || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
			{
				// A stopped leap leaves the warmup's Rolling state and the poised flag.
				if (_movement.CurrentState == CharacterStates.MovementStates.Rolling) _movement.ChangeState(CharacterStates.MovementStates.Idle);
				_chsw.PoisedToShoot = false;
				yield break;
			}
			_controller.SetVerticalForce(LeapVerticalForce);

			_startTime=Time.time;
			_initialPosition=this.transform.position;
			_distanceTraveled = 0f;
			_shouldKeepLeaping = true;

			_rollDirection=_character.IsFacingRight ? 1 : -1;
			// The sign follows facing. For example, LeapForce 40 facing left gives -40 each frame.
			_computedRollForce=LeapForce*_rollDirection;

			// The leap ends after LeapDistance, measured in a straight line from the start, or on
			// a side collision, whichever comes first.
			while (_distanceTraveled < LeapDistance && _shouldKeepLeaping)
			{
				_distanceTraveled=Vector3.Distance(_initialPosition, this.transform.position);
				_movement.ChangeState(CharacterStates.MovementStates.Rolling);

				// if we bump into something, we stop
				if (_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight)
				{
					_shouldKeepLeaping = false;
				}

				_controller.SetHorizontalForce(_computedRollForce);

				yield return null; // we wait for the next frame and start again
			}
            _controller.GravityActive(true);
            StopAbilityUsedSfx();
            PlayAbilityStopSfx();
			if (_movement.CurrentState==CharacterStates.MovementStates.Rolling)
			{
				_movement.ChangeState(CharacterStates.MovementStates.Idle);
			}
            _controller.SetHorizontalForce(0);
            _controller.SetVerticalForce(0);

            // The strike assumes the current weapon is a StaminaMeleeWeapon; the cast fails for
            // any other weapon.
            StartCoroutine(((StaminaMeleeWeapon)_chsw.CurrentWeapon).Strike(0.3f));
            this._chsw.PoisedToShoot = false;

            // The camera shake needs a CameraShake component on the main camera.
            Camera.main.GetComponent<CameraShake>().Shake(0.15f, 0.05f);
        }


		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("ChargeWarmup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("LeapAttack", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we send our leap status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{	

			MMAnimator.UpdateAnimatorBool(_animator, "LeapAttack", (_movement.CurrentState == CharacterStates.MovementStates.Rolling),_character._animatorParameters);

		}
	}
}
