/*
 * Drives a boss whose attacks widen as its health falls. Below the 0.76 threshold it can hook
 * distant targets, and a health-based roll chooses among hellfire, a stomp and a normal shot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component on an enemy and it'll shoot at the player when on sight
	/// Requires :
	/// - CharacterShoot2D
	/// - AIWalk2D
	/// </summary>
	public class AIShootDevil : AIShootOnSightExtended
	{
		private Health _health;
		protected override void Start(){
			
			base.Start();
			_health = GetComponent<Health>();
		}
		public void SecondAttackAnimation(){
			_animator.SetBool("ShootAnimOverride", false);
			_animator.SetBool("SecondShootAnim", true);
			StartCoroutine(FSA());
		}
		public void FinishSecondAttack(){
			_animator.SetBool("SecondShootAnim", false);
		}

		/// <summary>
		/// Clears SecondShootAnim two seconds after SecondAttackAnimation, whether or not
		/// FinishSecondAttack has run.
		/// </summary>
		IEnumerator FSA(){
			yield return new WaitForSeconds(2);
			_animator.SetBool("SecondShootAnim", false);
		}
		
		protected override void AttackBehaviour()
		{
			RaycastHit2D _raycastHook = MMDebug.RayCast(_raycastOrigin,_direction,GetComponent<AIWalkExtended>().ViewDistance,TargetLayerMask,Color.yellow,true);
			
			// The hook needs a hit at least 6 units away on a ray as long as the walk component's
			// ViewDistance.
			if ((_raycastHook) && _raycastHook.distance >= 6 && (_attackCooldownLeft <= 0) &&  (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _health.LowerThan(0.76f))
			{

                ShootSetup();
                GetComponent<CharacterHook>().Hook();
                _attackCooldownLeft = GetComponent<CharacterHook>().AbilityCastTime;
                    
                
            }
			if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0)
			{
				ResetAnimationSpeed();
				ShootSetup ();
				// The roll is redrawn for every attack. Below 0.26 it is 0 to 9, so 0 to 3 casts
				// hellfire, 4 to 6 stomps and 7 to 9 shoots. Below 0.76 it is 4 to 9, so the boss
				// stomps or shoots. Otherwise the roll is 9, a shot.
				if(_health.LowerThan(0.26f))
					randAttack = Random.Range(0,10);
				else if(_health.LowerThan(0.76f))
					randAttack = Random.Range(4,10);
				else
					randAttack = 9;
					if(randAttack < 4){

					GetComponent<CharacterHellfire>().Hellfire();
					_attackCooldownLeft = GetComponent<CharacterHellfire>().AbilityCastTime;

					}
					else if(randAttack < 7){
						GetComponent<CharacterStomp>().Stomp();
						_attackCooldownLeft = GetComponent<CharacterStomp>().AbilityCastTime;

					}
					else{

					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}
				

				
			}
		}
	}
}
