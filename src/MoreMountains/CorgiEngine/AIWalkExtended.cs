using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	[RequireComponent(typeof(CharacterHorizontalMovement))]
	[AddComponentMenu("Corgi Engine/Character/AI/AI Walk Extended")]
	/// <summary>
	/// This is the base class for AI walking and idling
	/// When you add this script to a character, it will patrol back and forth while avoiding holes
	/// </summary>
	public class AIWalkExtended : MonoBehaviour 
	{
		/// the possible behaviours for this AI
            public enum WalkBehaviours { Patrol, MoveOnSight, Immobile }
		
		[Information("Add this component to a Character and it will walk, turn back when it hits a wall, and try and avoid holes if you ask it to.", InformationAttribute.InformationType.Info,false)]
		/// The behaviour to run when in this state (walking, moving on sight, or standing still)
		public WalkBehaviours WalkBehaviour;
		/// whether or not this character should avoid falling when near a hole.
		public bool AvoidFalling;	
		/// a Collider2D layermask to check what should be considered as a target
		public LayerMask MoveOnSightLayer;
		/// a Collider2D layermask to check what should be considered as an obstacle (think low walls, rocks, tree stumps)
		public LayerMask MoveOnSightObstaclesLayer;
        	
		[Header("Obstacle Detection")]
		[Information("Decide whether your character should change direction when hitting a wall, and if it should try to avoid holes.",InformationAttribute.InformationType.Info,false)]
		/// whether or not this character should walk back and forth with the collisions with the level
		public bool ChangeDirectionOnWall = true;
		/// the offset to apply to the hole raycasts' origins
		public Vector3 HoleDetectionOffset = new Vector3(0f,0f,0f);
		/// the length of the hole raycasts
		public float HoleDetectionRaycastLength = 1f;
        	
		[Header("Move on Sight")]
		[Information("If your AI Walk's behaviour is set to Move On Sight, you can define here its 'view' distance (the length of the raycasts used to detect targets), the distance at which it should stop from the target, an offset for the raycast's origin, and the target layer.",InformationAttribute.InformationType.Info,false)]
		/// the detection distance of the movement raycasts
		public float ViewDistance = 10f;
		/// the distance to keep from the target (0 means right on it)
		public float StopDistance = 1f;
		/// <summary>
		/// Added to RaycastOffset, a fixed 2 units up, to place the target box cast.
		/// </summary>
		public Vector3 MoveOnSightRayOffset = new Vector3 (0f, 0f, 0f);
		public AudioClip EnemySpottedSfx;
		/// <summary>
		/// When set, ViewDistance grows to 99999 once a target is first spotted and never shrinks
		/// back.
		/// </summary>
		public bool NeverLosesAggro;



		private Vector3 RaycastOffset = new Vector3 (0, 2, 0);



	            	
		[Header("Patrol Parameters")]
		/// the distance the enemy is allowed to patrol from its initial position, to the left (x) and to the right (y)
		public Vector2	PatrolDistance = new Vector2(-20f,20f);		
		/// the time (in seconds) to idle when pausing on patrol
		public float 	IdleTimeOnPatrol = 2.0f;


		
		/// <summary>
		/// While set, the character walks forward at WalkSpeed times WalkCommandBoost until it has
		/// moved WalkCommandDistance from WalkCommandStartingX.
		/// </summary>
		public bool HasWalkCommand;
		public float WalkCommandDistance;
		public float WalkCommandBoost=2;
		public float WalkCommandStartingX;

		public List<AudioClip> IdleSounds;

		public  bool _canPlayIdleSound;
		
				
		// storage
		protected CorgiController 				_controller;
		protected Character 						_character;
		protected Health							_health;
		protected CharacterHorizontalMovement		_characterHorizontalMovement;
		[ReadOnly]
		public Vector2							_direction;
		protected Vector2						_startPosition;
		protected Vector2						_initialDirection;
		protected Vector3 						_initialScale;
		protected float							_distanceToTarget;
		protected bool 							_canIdle;
		protected bool 							_idlingOnPatrol = false;
		protected float 						_idling = 0;
		protected bool 							_inRange;

        /// <summary>
        /// True while no target is seen; the next sighting then plays the alert once. Walls and
        /// patrol limits turn the character only while it is true.
        /// </summary>
        public bool _canEmoteEnemyFound;

        protected Vector2 _patrolLimits;
        protected float _patrolHeight;

		CharacterHandleStaminaWeapon _characterShoot;
		AIShootOnSightExtended _shootOnSight;

		protected float _initialSightDistance;
		

		/// <summary>
		/// On start, grabs its components and stores its initial position, direction, scale and view distance
		/// </summary>
		protected virtual void Start()
		{
			_controller = GetComponent<CorgiController>();
			_character = GetComponent<Character>();
			_characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();
			_health = GetComponent<Health>();
			_startPosition = transform.position;
			_direction = _character.IsFacingRight ? Vector2.right : Vector2.left ;
			_initialDirection = _direction;
			_initialScale = transform.localScale;
			// World x bounds are fixed at start: at x=5 with the defaults they are -15 and 25.
			_patrolLimits = new Vector2(transform.position.x + PatrolDistance.x, transform.position.x + PatrolDistance.y);
             // Patrol limits only turn the character within one unit of this height.
             _patrolHeight = transform.position.y;
			_characterShoot = GetComponent<CharacterHandleStaminaWeapon>();
			_shootOnSight=GetComponent<AIShootOnSightExtended>();
			_initialSightDistance = ViewDistance;
			CollectedUpdateManager.Instance.RegisterUpdateCallback (UpdateHandler);
			if (_health != null)
			{
				_health.OnRevive += OnRevive;
			}

		}


		void OnDestroy ()
		{
			CollectedUpdateManager.Instance.UnregisterUpdateCallback (UpdateHandler);
		}

		void OnDisable ()
		{
			CollectedUpdateManager.Instance.UnregisterUpdateCallback (UpdateHandler);
			if (_health!=null)
			{
				_health.OnRevive -= OnRevive;
			}
		}

		protected virtual void UpdateHandler ()
		{
			// we check for a target (if move on sight it's the one we can see, if it's move on patrol it's a flat out raycast)
			CheckForTarget ();

			// A shooter about to fire stands still and skips the moves below.
			if ((_characterShoot != null) && (_characterShoot.PoisedToShoot))
			{
				_characterHorizontalMovement.SetHorizontalMove (0f);
				return;
			}


            if ((_character.ConditionState.CurrentState!= CharacterStates.CharacterConditions.Normal)
                || (_character.MovementState.CurrentState == CharacterStates.MovementStates.Rolling))
            {
                _characterHorizontalMovement.SetHorizontalMove(0);
                return;
            }
            
            // Target checks and movement stop once health is zero or below.
            if (_health.CurrentHealth <= 0)
			{
				return;
			}

			CheckForTarget ();


			// we check for walls and holes around
			CheckForWalls ();
			CheckForPatrolLimits();
			CheckForHoles ();

		if (HasWalkCommand)
		{
			// The 0.05 slack ends the command even when the step lands a little short of the
			// distance.
			if (Mathf.Abs(WalkCommandStartingX- transform.position.x)>=WalkCommandDistance-.05f)
			{
				HasWalkCommand = false;
				_characterHorizontalMovement.MovementSpeed = _characterHorizontalMovement.WalkSpeed;
			}
			else
			{
				_direction = _character.IsFacingRight ? Vector2.right : Vector2.left ;

				CheckForHoles();
				_characterHorizontalMovement.SetHorizontalMove(_direction.x);
				CheckForHoles();

				_characterHorizontalMovement.MovementSpeed = _characterHorizontalMovement.WalkSpeed*WalkCommandBoost;
			}
			return;
		}



			// _inRange is set by CheckForTarget this frame; it is cleared here so it must be set
			// again next frame.
			if (_inRange)
			{
				_inRange = false;
				_characterHorizontalMovement.SetHorizontalMove(0f);
				return;
			}

			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Hit) 
			{
				_characterHorizontalMovement.SetHorizontalMove(0f);
				return;
			}



			
			// if we're in the MoveOnSight behaviour, we try to move so as to get at the _target's position
			if (WalkBehaviour == WalkBehaviours.MoveOnSight)
			{
				_characterHorizontalMovement.SetHorizontalMove(_direction.x);
			}

			if (WalkBehaviour == WalkBehaviours.Immobile)
			{
				if ((_direction.x < 0) && _character.IsFacingRight)
				{
					_character.Flip();
				}

				if ((_direction.x > 0) && !_character.IsFacingRight)
				{
					_character.Flip();
				}
				_characterHorizontalMovement.SetHorizontalMove(0f);
			}

			
			// if we're not in MoveOnSight, we're in Patrol behaviour
			if (WalkBehaviour == WalkBehaviours.Patrol)
			{
				if (_idlingOnPatrol)
				{
					_idling += Time.deltaTime;
					if (_idling >= IdleTimeOnPatrol)
					{
						_idlingOnPatrol = false;
						_idling = 0f;
					}
					_characterHorizontalMovement.SetHorizontalMove(0f);
					if ((IdleSounds!=null)&&(IdleSounds.Count>0)&&(_canPlayIdleSound))
					{						
					PersistentSingleton<SoundManager>.Instance.PlaySound(IdleSounds[Random.Range(0,IdleSounds.Count)],transform.position,1f,false);

                    _canPlayIdleSound=false;
					}
				}
				else
				{
					_characterHorizontalMovement.SetHorizontalMove(_direction.x);
				}


				// if we're not idling and if the chances are with us, we transition to an idling state
				if (!_canIdle)
				{
					// About 2 in 999 frames arm idling; after that, about 19 in 999 frames start a
					// pause.
					if (Random.Range(1, 1000) < 3)
						_canIdle = true;
				}
				if (_canIdle)
				{
					if (Random.Range(1, 1000) < 20)
					{
						_idlingOnPatrol = true;
						_canIdle = false;
						_canPlayIdleSound=true;
						
					}
				}

			}
		}

		/// <summary>
		/// Changes the current direction of the object
		/// </summary>
		protected virtual void ChangeDirection()
		{
			// A zero direction stays zero, so a stopped character does not start moving from this.
			_direction = -_direction;

			// Each turn arms idling, so a pause can come soon after a wall, a limit or a hole.
			_canIdle = true;
		}

		/// <summary>
		/// We check if we're colliding with a wall. If we are, we cancel any walk command and, unless a target has been spotted, invert our direction.
		/// </summary>
		protected virtual void CheckForWalls()
		{
			// if we don't have to change direction on wall, we do nothing and exit
			if (!ChangeDirectionOnWall)
				return;			
			if ( (_direction.x < 0 && _controller.State.IsCollidingLeft) || (_direction.x > 0 && _controller.State.IsCollidingRight))
            {
                if (HasWalkCommand)
                {
                    HasWalkCommand = false;
                    _characterHorizontalMovement.MovementSpeed = _characterHorizontalMovement.WalkSpeed;
                }

                if (_canEmoteEnemyFound)
                {
                    ChangeDirection();
                }
            }
		}

		protected virtual void CheckForPatrolLimits()
		{
			// we turn around when we reach our patrol limits
			if ((PatrolDistance.x==0)&&(PatrolDistance.y==0))
			{
				return;
			}

			if (_canEmoteEnemyFound)
            {
                if (transform.position.x <= _patrolLimits.x && _direction.x < 0)
                {
                    if (Mathf.Abs(transform.position.y - _patrolHeight) <= 1)
                    {
                        ChangeDirection();
                    }
                }

                if (transform.position.x >= _patrolLimits.y && _direction.x > 0)
                {
                    if (Mathf.Abs(transform.position.y - _patrolHeight) <= 1)
                    {
                        ChangeDirection();
                    }
                }
            }
		}

		protected virtual void CheckForHoles()
		{
			if (!AvoidFalling)
			{
				return;
			}
			if (!_controller.State.IsGrounded)
			{
				return;
			}

			Vector2 raycastOrigin;
			// Probes just past the collider's front edge, below the centre by half the y scale.
			raycastOrigin = new Vector2(base.transform.position.x + _direction.x * (HoleDetectionOffset.x + Mathf.Abs(GetComponent<BoxCollider2D>().bounds.size.x) / 2), base.transform.position.y + HoleDetectionOffset.y - transform.localScale.y/2);

			RaycastHit2D HoleRaycast = MMDebug.RayCast(raycastOrigin,Vector2.down, HoleDetectionRaycastLength, _controller.PlatformMask | _controller.MovingPlatformMask | _controller.OneWayPlatformMask | _controller.MovingOneWayPlatformMask, Color.yellow,true);


			if(!HoleRaycast)
			{

				// Casts the way the character faces, not along _direction.
				RaycastHit2D targetRay = MMDebug.BoxCast(raycastOrigin, new Vector2(.001f,3),_character.IsFacingRight ? Vector2.right : Vector2.left, ViewDistance, MoveOnSightLayer, Color.gray, true);


				// A target beyond the hole stops the character instead of turning it, so it does
				// not walk away from the player.
				if (targetRay)
				{
					//if there is a hole but also a target ahead, we stop instead of turning around
					_direction = Vector2.zero;
				}

				else
				{
				ChangeDirection();
				}
			}

		}


		/// <summary>
		/// In this mode, the enemy will look on both sides for the specified distance. 
		/// If it sees the player, it'll move toward it.
		/// </summary>
		protected virtual void CheckForTarget()
		{
			// While busy or not in normal condition, the character stands still and keeps its
			// direction.
			if ((_character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Normal)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Attacking)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability1)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability2)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability3)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4)
			    ||(_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability5))
			{
				_characterHorizontalMovement.SetHorizontalMove(0f);
				return;
			}
			bool Detected=false;
            if (HasWalkCommand)
            {
                _direction = _character.IsFacingRight ? Vector2.right : Vector2.left;
                return;
            }
			_distanceToTarget = 0;

			Vector2 raycastOrigin = (Vector2)(transform.position+MoveOnSightRayOffset+RaycastOffset);

	
			RaycastHit2D TargetRaycast = MMDebug.BoxCast(raycastOrigin, new Vector2(.001f,3), Vector2.left, ViewDistance, MoveOnSightLayer, Color.gray, true);
			if (TargetRaycast)
			{
				Detected = true;
				_direction = Vector2.left;
				_distanceToTarget = TargetRaycast.distance;
				_canIdle = false;
				_idling = IdleTimeOnPatrol;
			}
			// The right cast runs last, so with targets on both sides the right one wins.
			TargetRaycast = MMDebug.BoxCast(raycastOrigin, new Vector2(.001f,3), Vector2.right, ViewDistance, MoveOnSightLayer, Color.gray, true);
			if (TargetRaycast)
			{
				Detected = true;
				_direction = Vector2.right;
				_distanceToTarget = TargetRaycast.distance;
				_canIdle = false;
				_idling = IdleTimeOnPatrol;
			}

			// Stops short of the target when inside StopDistance or inside the shooter's
			// ShootDistance, turning to face it unless about to fire.
			if(	!Detected
				||(_distanceToTarget+.05f<=StopDistance)
				|| (SeesEnemyAttacking(_distanceToTarget))
				|| ((_shootOnSight !=null)&&(_distanceToTarget<=_shootOnSight.ShootDistance)))
			{
				if (!Detected)
				{
					_canEmoteEnemyFound = true;
					// we also lose all existing aggro
					LevelManager.Instance.Players[0].GetComponent<Health>().ClearCombat(_character);

					if (WalkBehaviour == WalkBehaviours.MoveOnSight)
					{
						_direction =Vector2.zero;
					}
					else
					{
					_direction = _character.IsFacingRight ? Vector2.right : Vector2.left;
					}
				}
				else
				{
					bool poisedToShoot = (_characterShoot != null) && _characterShoot.PoisedToShoot;

					if ((_direction == Vector2.right ) && !_character.IsFacingRight && !poisedToShoot)
					{
						_character.Flip();	
					}else					
					
					if ((_direction == Vector2.left ) && _character.IsFacingRight && !poisedToShoot)
					{
						_character.Flip();	
					}
	
					_direction = Vector2.zero;
					_inRange = true;
				}			
			}
			else
			{
				// we stop if an obstacle stands between us and our target
				RaycastHit2D ObstacleRay = MMDebug.RayCast(raycastOrigin,_direction, ViewDistance, MoveOnSightObstaclesLayer, Color.blue,true);
				// Stops if an obstacle is closer than the target, with 0.05 slack.
				if (ObstacleRay && (_distanceToTarget+.05f > ObstacleRay.distance))
					_direction = Vector2.zero ;
			}


			if (Detected)
			{
				// Alert, sound and "!" text happen once per sighting, until the target is lost
				// again.
				if (_canEmoteEnemyFound)
				{

					LevelManager.Instance.Players[0].GetComponent<Health>().InCombatWith(_character);
                    if (EnemySpottedSfx != null) { PersistentSingleton<SoundManager>.Instance.PlaySound(EnemySpottedSfx, _character.transform.position, 0f, false); }
					GameObject emote = Instantiate (GUIManager.Instance.FloatingDamageText);
					emote.transform.position = _character.transform.position+new Vector3 (-.5f, 1, 0);
					emote.GetComponent<TMPro.TextMeshPro>().color = new Color(1f,0, 0 );
					emote.GetComponent<TMPro.TextMeshPro>().text = "!";

					_canEmoteEnemyFound = false;
					if (NeverLosesAggro)
					{
						ViewDistance = 99999;
					}
					
				}


			}
		}

/// <summary>
/// Always false, so this condition never stops the character.
/// </summary>
public bool SeesEnemyAttacking(float dist)
{
	return false;
}

		/// <summary>
		/// Resets its initial position on respawn
		/// </summary>
		protected virtual void OnRevive()
		{
			_direction = _character.IsFacingRight ? Vector2.right : Vector2.left ;
			transform.localScale = _initialScale;
			transform.position = _startPosition;
		}

        /// <summary>
        /// On Enable after Start (which registers both the first time), registers again to the respawn event and the updates
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_health != null)
            {
                _health.OnRevive += OnRevive;
            }
            if (_character != null)
            {
                CollectedUpdateManager.Instance.RegisterUpdateCallback (UpdateHandler);
            }
        }
    }
}
