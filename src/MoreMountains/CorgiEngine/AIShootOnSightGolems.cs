/*
 * Enemy AI that chooses among shooting and special abilities whenever its attack cooldown ends.
 * AttackBehaviour runs every update. It may block while the player attacks. When the target is 8
 * to 12 units ahead, it charges with a forced roll and queues a shot for when the roll ends. It
 * builds a timer that drops a root on the player. Otherwise it draws a random attack from those
 * enabled by the Uses flags. Each ability sets the cooldown to its own cast time, and plain
 * shooting uses attackCooldown.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace MoreMountains.CorgiEngine
{
public class AIShootOnSightGolems : AIShootOnSightExtended

{


	public bool UsesFissure;
	public bool UsesArrowRain;
	public bool UsesRoot;
	public bool UsesEruption;
	public bool UsesPointStrike;
	public bool UsesMeteorStrike;
	public bool UsesCharge;
	public bool UsesFlashFreeze;

	public float TimeToMeteor;
	public float TimeToRoot;

	/// <summary>
	/// Seconds gathered toward the next root. It is reset to -3 after each root, so the next root
	/// needs TimeToRoot plus three seconds.
	/// </summary>
	protected float _timeToRoot;

	public GameObject RootPrefab;

	/// <summary>
	/// Latched once _raycast has hit. Root time only builds after that.
	/// </summary>
	protected bool passedByMelee;

	AIWalkExtended _walk;

	/// <summary>
	/// Attack ids rebuilt before each draw: 0 shoot, 1 fissure, 2 arrow rain, 3 eruption, 4 point
	/// strike, 5 flash freeze.
	/// </summary>
	List<int> attacks;

	/// <summary>
	/// True between the charge roll and its follow-up shot.
	/// </summary>
	bool queueStrike;


	protected override void Start()
		{
			base.Start();
			_walk = this.GetComponent<AIWalkExtended>();
			attacks = new List<int>();
		}

	public void SecondShot()
	{
		_animator.SetBool("SecondShot", true);
	}


	public void EndSecondShot()
	{
		_animator.SetBool("SecondShot", false);
	}



	protected override void AttackBehaviour()
		{
			if (canBlock
				&&_raycast
			    && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit)
				&& (LevelManager.Instance.Players[0].MovementState.CurrentState == CharacterStates.MovementStates.Attacking)
				&& (_blockCooldownLeft<=0))
			{
				this.GetComponent<CharacterBlock>().AIBlock(1);
				_blockCooldownLeft = BlockCooldown;
			}



			// Cast along the facing direction over the walk component's ViewDistance. Its distance
			// decides both the charge window and the root timing.
			RaycastHit2D rayToTargetForShoot = MMDebug.RayCast(_raycastOrigin, _direction,_walk.ViewDistance, TargetLayerMask,Color.yellow,true);
			if (UsesCharge
				&& rayToTargetForShoot
				&&(rayToTargetForShoot.distance>=8)
				&&(rayToTargetForShoot.distance<=12)
				&& (_attackCooldownLeft<=0)
				&&!queueStrike)
			{

				// Rolls toward the target and holds the cooldown for one second. It then returns
				// so that no other attack starts this frame.
				this.GetComponent<CharacterRoll>().ForceRoll(true);
				_attackCooldownLeft = 1f;
				SecondShot();
				ShootSetup();
				queueStrike = true;
				return;
		}

			// The queued shot fires only after the roll state has ended and the one-second
			// cooldown has run out.
			if (queueStrike && (_attackCooldownLeft<=0)
				&& (_character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling))
			{
				

				ResetAnimationSpeed();
				ShootSetup();
				_characterShoot.ShootStart (false, 0);
				_attackCooldownLeft = attackCooldown;
				randAttack = -1;
				queueStrike = false;

			}





		// When nothing is ahead, it looks behind. This backward hit feeds only the root timing
		// below.
		if (!rayToTargetForShoot)
		{
					rayToTargetForShoot = MMDebug.RayCast(_raycastOrigin, -_direction,_walk.ViewDistance, TargetLayerMask,Color.yellow,true);
		}

			if (_raycast&&!passedByMelee &&UsesRoot)
			{
				passedByMelee = true;
			}


			// An empty hit has distance 0, so root time only builds while a target is seen at 4
			// units or more.
			if (rayToTargetForShoot.distance>=4&& UsesRoot&& passedByMelee)
			{
				_timeToRoot+=Time.deltaTime;
			}


			if (UsesRoot && _timeToRoot>=TimeToRoot && _character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead)
			{
				GameObject root = Instantiate (RootPrefab);
				// Placed at the player's position, offset by -1 on z.
				root.transform.position = (LevelManager.Instance.Players[0]).transform.position-Vector3.forward;
				_timeToRoot = -3;
			}

			// When ShootDistance is under 6 and nothing is in shooting range, a 12-unit ray lets
			// point strike reach farther. This branch replaces the random draw below. At exactly
			// 6, point strike is used by neither path.
			if (UsesPointStrike && ShootDistance<6 && !_raycast)
			{
				_raycast = MMDebug.RayCast(_raycastOrigin, _direction, 12f ,TargetLayerMask,Color.yellow,true);
				if (_raycast
					&& (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit)
					&& (_attackCooldownLeft<=0))
				{
					ResetAnimationSpeed();
					ShootSetup();
					this.GetComponent<CharacterPointStrike>().PointStrike();
					_attackCooldownLeft = this.GetComponent<CharacterPointStrike>().AbilityCastTime;
				}
			}

			else if (_raycast
			         && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit)
			        && (_attackCooldownLeft<=0))
			{
				ResetAnimationSpeed();
				ShootSetup();
				EndSecondShot();


				// Shoot (0) is always added, so the draw never runs on an empty list. Example:
				// with Fissure and FlashFreeze on, the pool is [0,1,5], and Random.Range(0,3)
				// picks each id with one-in-three chance.
				attacks.Clear();
				attacks.Add(0);

				if (UsesFissure)
				{
					attacks.Add(1);
				}

				if (UsesArrowRain)
				{
					attacks.Add(2);
				}

				if (UsesEruption)
				{
					attacks.Add(3);
				}


				if (UsesPointStrike && ShootDistance>6)
				{
					attacks.Add(4);
				}

				if (UsesFlashFreeze)
				{
					attacks.Add(5);
				}

				// The integer Random.Range excludes its upper bound, so every index in the pool
				// can be picked.
				randAttack = attacks[Random.Range(0,attacks.Count)];

				if (randAttack==1)
				{
					this.GetComponent<CharacterFissure>().Fissure();
					_attackCooldownLeft = this.GetComponent<CharacterFissure>().AbilityCastTime;
				}



				if (randAttack==3)
				{
					this.GetComponent<CharacterEruption>().Eruption();
					_attackCooldownLeft = this.GetComponent<CharacterEruption>().AbilityCastTime;
				}

				if (randAttack==2)
				{
					this.GetComponent<CharacterArrowRain>().ArrowRain();
					_attackCooldownLeft = this.GetComponent<CharacterArrowRain>().AbilityCastTime;
				}

				if (randAttack==4)
				{
					this.GetComponent<CharacterPointStrike>().PointStrike();
					_attackCooldownLeft = this.GetComponent<CharacterPointStrike>().AbilityCastTime;
				}

				if (randAttack==5)
				{
					this.GetComponent<CharacterFlashFreeze>().Freeze();
					_attackCooldownLeft = this.GetComponent<CharacterFlashFreeze>().AbilityCastTime;
				}



				if (randAttack==0)
				{
					_characterShoot.ShootStart (false, 0);
					_attackCooldownLeft = attackCooldown;
				}
			}

		}

	}
}
