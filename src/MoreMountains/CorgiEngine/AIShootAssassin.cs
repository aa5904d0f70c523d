using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component on an enemy and it'll shoot at the player when on sight
	/// In addition, the enemy can also blink to teleport to the player when he's too far away
	/// Requires :
	/// - CharacterShoot2D
	/// - AIWalk2D
	/// </summary>
	public class AIShootAssassin : AIShootOnSightExtended
	{
		/// Chance in percentage that an assassin has to blink
		public int ChanceForBlink = 30;
		public int BlinkDistance = 8;

		public GameObject TeleportEffect;
		public bool DoesntBlinkToChase = false;


		[ReadOnly]
		private AIWalkExtended _walk;
		private float _lastBlink;

		protected override void Start ()
		{
			base.Start ();
			_walk = this.gameObject.GetComponent<AIWalkExtended>();
		}
		protected override void AttackBehaviour()
		{
			if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
			{
				return;
			}
			// This is a separate ray of length BlinkDistance used only to decide a chase blink
			// toward the target.
			RaycastHit2D _raycastBlink  = MMDebug.RayCast(_raycastOrigin,_direction,BlinkDistance,TargetLayerMask,Color.yellow,true);

			// A chase blink needs a target more than 3 units away and a 1-in-10 roll each frame;
			// it is then blocked for 2 seconds.
			if(_raycastBlink.distance > 3 && Random.Range(0,10) == 1 && _lastBlink <= 0 && !DoesntBlinkToChase){
				Blink(true,_raycastBlink.distance);
				_lastBlink = 2;
			}
			if(_lastBlink > 0) _lastBlink -= Time.deltaTime;
			
			if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();
				ShootSetup ();

				// The roll is kept across frames until an attack actually uses it.
				if(randAttack == -1){

					randAttack = Random.Range(0,100);

				}	
			
				if(randAttack < ChanceForBlink){

					Blink();
					_attackCooldownLeft = 0.2f;
					// Setting 70 after a blink skips the next roll, so the next attack is a shot
					// unless ChanceForBlink is above 70.
					randAttack = 70;
					_characterShoot.PoisedToShoot=false;
					return;	

				}
				else {

					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;

				}
				

				
			}
		}

		private void Blink(bool toPlayer = false, float dist = 0){
			
			int side = 1;
			GameObject go = Instantiate(TeleportEffect);
			go.transform.position = this.transform.position;
			if(!GetComponentInParent<Character>().IsFacingRight)side = -1;
			go.transform.position += new Vector3(0 * side,2,0);
			
			if(toPlayer) {
				// The blink moves the full ray distance along the facing, not stopping short of
				// the target.
				this.transform.position = new Vector3(this.transform.position.x + dist * side, this.transform.position.y, this.transform.position.z);
				return;
			}
			this.transform.position = new Vector3(this.transform.position.x + CalculateBlinkDistance() * side, this.transform.position.y, this.transform.position.z);
		}

		private void BlinkTo(Transform trans){
			
			int side = 1;
			GameObject go = Instantiate(TeleportEffect);
			go.transform.position = this.transform.position;
			if(!GetComponentInParent<Character>().IsFacingRight)side = -1;
			go.transform.position += new Vector3(0 * side,2,0);
			this.transform.position = trans.position;
		}

		public float CalculateBlinkDistance(){
			// The distance is read before _raycast is overwritten by the wall check below, which
			// also changes what later checks of _raycast see.
			float dis = _raycast.distance;
			float offDis = 3;
			_raycast = MMDebug.RayCast(_raycastOrigin,(_character.IsFacingRight ? Vector3.right : Vector3.left),5,_walk.MoveOnSightObstaclesLayer,Color.yellow,true);
			if(_raycast){
				Debug.Log("Hit a wall");
				// A wall within 5 units shortens the blink to 1 unit before the target instead of
				// 3 units past it.
				offDis = -1;
			}
			return dis + offDis;

		}
	}
}
