/*
 * Moves a burrowing boss to a different spawn point and turns it to face the first player. Burrow
 * enters Ability1. EndBurrow then picks a random spawn other than the current one, moves there on
 * x only, flips toward the player and switches the animator from Burrow to Unburrow. EndTeleport
 * ends the ability and resets that flag. The class also toggles the SecondShootAnim animator bool,
 * which FinishSecondAttack clears, or a coroutine clears two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that burrows the worm and makes it resurface at another spawn point, facing the player.
	/// </summary>
	public class CharacterWormTeleport : CharacterAbility 
	{
		public GameObject InitialSpawn;
		public List<GameObject> PossibleSpawns;
		public float AbilityCastTime;
		public List<GameObject> Effects;

		private bool unburrowing = false;
		private Transform player;
		
		public override string HelpBoxText() { return "BOSS ABILITY - Lightning Strike for Silana"; }
		protected override void Initialization ()
		{
			base.Initialization ();
			// Caches the first player's transform, which EndBurrow reads to choose the facing.
			player = LevelManager.Instance.Players[0].transform;
		}

		public void SecondAttackAnimation()
		{
		_animator.SetBool ("ShootAnimOverride", false);
		_animator.SetBool ("SecondShootAnim", true);
		// The coroutine clears the bool even if FinishSecondAttack is never called.
		StartCoroutine (FSA());
		}
		public void FinishSecondAttack()
		{
		_animator.SetBool ("SecondShootAnim", false);
		}
		IEnumerator FSA()
		{
			yield return new WaitForSeconds (2f);
			_animator.SetBool ("SecondShootAnim", false);
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
		}

		/// <summary>
		/// Called at input time, checks for conditions and inits the cast sequence
		/// </summary>
		public virtual void Burrow()
		{
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			PlayAbilityStartSfx();
		}

		public void EndBurrow()
		{
			// Filters a copy, so PossibleSpawns itself is never changed. Remove drops only the
			// first match of the current spawn, and at least one other entry must remain to pick
			// from.
			List<GameObject> otherSpawns = new List<GameObject>(PossibleSpawns);
			otherSpawns.Remove(InitialSpawn);
			GameObject rand = otherSpawns[Random.Range(0, otherSpawns.Count)];
			// Storing the pick as InitialSpawn excludes it on the next teleport.
			InitialSpawn = rand;
			// Only x changes, and height and depth are kept.
			transform.position = new Vector3(rand.transform.position.x, transform.position.y, transform.position.z);

			unburrowing = true;

			// Example: with the boss at x 5 and the player at x 2 the difference is 3, so a
			// right-facing boss flips to face left. At equal x, no flip happens.
			if (transform.position.x - player.position.x > 0f && _character.IsFacingRight)
			{
				_character.Flip();
			}
			if (transform.position.x - player.position.x < 0f && !_character.IsFacingRight)
			{
				_character.Flip();
			}
		}

		public void EndTeleport()
		{
			base.EndAbility ();
			// Resets the flag so the next Burrow starts with the Burrow bool rather than Unburrow.
			unburrowing = false;
			
		}

		/// <summary>
		/// Spawns the particle effects
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects == null) { return; }
			foreach(GameObject effect in Effects)
			{
				GameObject spawnedEffect = Instantiate(effect);
				spawnedEffect.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
				int direction = 1;
				if (!GetComponentInParent<Character>().IsFacingRight)
				{
					direction = -1;
				}
				spawnedEffect.transform.position += new Vector3(3 * direction, 0f, 0f);
			}
		}



		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Burrow", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Unburrow", AnimatorControllerParameterType.Bool);
		}
		/// <summary>
		/// At the end of every cycle, we send our burrow status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Burrow", (_movement.CurrentState == CharacterStates.MovementStates.Ability1) && !unburrowing,_character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "Unburrow", (_movement.CurrentState == CharacterStates.MovementStates.Ability1) && unburrowing,_character._animatorParameters);
		}

	}
}
