/*
 * Moves a burrowing character to a random spawn point. Burrow enters Ability1 and plays the start
 * sound. EndBurrow moves the character to a spawn other than the current one and flags it as
 * unburrowing, and EndTeleport ends the ability and clears the flag. During Ability1 that flag
 * selects between the Burrow and Unburrow animator bools. Separately, SecondAttackAnimation swaps
 * ShootAnimOverride for SecondShootAnim, which FinishSecondAttack or a 2-second coroutine turns
 * off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	public class CharacterSpiderTeleport : CharacterAbility
	{
		public GameObject InitialSpawn;
		public List<GameObject> PossibleSpawns;
		public float AbilityCastTime;

		public List<GameObject> Effects;
		private bool unburrowing;

		public void SecondAttackAnimation()
		{
			_animator.SetBool("ShootAnimOverride", false);
			_animator.SetBool("SecondShootAnim", true);
			// SecondShootAnim is reset after 2 s even if FinishSecondAttack is never called.
			StartCoroutine(FSA());
		}
		public void FinishSecondAttack()
		{
			_animator.SetBool("SecondShootAnim", false);
		}
		private IEnumerator FSA()
		{
			yield return new WaitForSeconds(2f);
			_animator.SetBool("SecondShootAnim", false);
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
		}

		////////BOSS BITS//////////
		public virtual void Burrow()
		{
			if ( (!AbilityPermitted)
					|| (!IsOurStateOkay())
					|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
							|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability1);
			
			PlayAbilityStartSfx();
		}
		public void EndBurrow()
		{
				// Works on a copy, so the current spot is excluded without changing
				// PossibleSpawns. If PossibleSpawns holds nothing but InitialSpawn, the copy is
				// empty and indexing it throws.
				List<GameObject> list = new List<GameObject>(PossibleSpawns);
				list.Remove(InitialSpawn);
				GameObject randListEntry = list[Random.Range(0, list.Count)];
				// Storing the chosen spot as InitialSpawn means the next teleport cannot pick the
				// current location again.
				InitialSpawn = randListEntry;
            transform.position = randListEntry.transform.position;
	        unburrowing = true;
        }
		private IEnumerator StartUnBurrow()
		{
			yield return new WaitForSeconds(1f);
			PlayAbilityUsedSfx();
			unburrowing = true;

		}
		public void EndTeleport()
		{
			base.EndAbility();
			// Cleared after the ability ends, so the next Burrow starts on the Burrow animation
			// rather than Unburrow.
			unburrowing = false;
		}

		/// <summary>
		/// Spawns the particle effects on the character
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject effect in Effects)
				{
					GameObject particle = Instantiate(effect);
					particle.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);

					int right = 1;
					if (!this.GetComponentInParent<Character>().IsFacingRight)
					{
						right = -1;
					}
					particle.transform.position += new Vector3(3 * right, 0, 0);
				}
			}
		}


		////////ANIM/////////
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Burrow", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Unburrow", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Burrow", _movement.CurrentState == CharacterStates.MovementStates.Ability1 && !unburrowing, _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "Unburrow", _movement.CurrentState == CharacterStates.MovementStates.Ability1 && unburrowing, _character._animatorParameters);

		}
	}
}
