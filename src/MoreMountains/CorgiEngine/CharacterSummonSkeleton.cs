using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that summons one random skeleton per cast and removes one per frame once the
	/// player is dead.
	/// </summary>
	public class CharacterSummonSkeleton : CharacterAbility
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public List<GameObject> SkeletonList;
		public int SkeletonsLeft;
		public Vector3 Offset = Vector3.zero;

		private List<GameObject> ActiveSkeletons;
		private Character _player;
		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Summon Skeleton";
		}

		protected override void Initialization()
		{
			base.Initialization();
			ActiveSkeletons = new List<GameObject>();
			// Takes the first registered player when the ability initializes; a level without
			// players throws here.
			_player = LevelManager.Instance.Players[0];
		}

		// ownership and activation:
		public override void ProcessAbility()
		{
			// Will despawn all active skeletons when you died
			base.ProcessAbility();
			// Removes at most one skeleton per frame, the last in the list, until SkeletonsLeft
			// reaches zero.
			if (_player.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead && SkeletonsLeft > 0)
			{
				Debug.Log("skeletons left: "+SkeletonsLeft);
				// Relies on SkeletonsLeft matching the ActiveSkeletons count; the handler's
				// RemoveSkeleton is expected to call back into RemoveSkeleton below, which
				// decrements the count.
				GameObject temp = SkeletonsLeft >= 1 ? ActiveSkeletons[SkeletonsLeft-1] : null;
				if (temp != null)
				{
					temp.GetComponent<NecroSummonHandler>().RemoveSkeleton();
					Destroy(temp);
				}
				if (SkeletonsLeft == 0)
				{
					ActiveSkeletons.Clear();
				}
			}
		}

		
		public virtual void SummonSkeleton()
		{
			// if the ability is not permitted
			if (!AbilityPermitted
				// or if we're not in our normal stance
				|| !IsOurStateOkay()
				// or if we're in ability1 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				// or if we're in ability2 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				// or if we're in ability3 state
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
				// or if the player is dead
				|| _player.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead
				// we do nothing and exit
				)
			{
				return;
			}
			// else we set our movement state to ability5
			_movement.ChangeState(CharacterStates.MovementStates.Ability5);
			PlayAbilityStartSfx();
		}

		public void SummonSkeletonApplyEffect()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();
			SummonSkeletonPrefab();
		}

		protected virtual void EndSummon()
		{
			base.EndAbility();
		}
		

		public virtual void SetParticleEffects()
		{
			if (Effects != null)
			{
				foreach (GameObject g in Effects)
				{
					GameObject Instantiated = Instantiate(g);
					Instantiated.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
				}
			}
		}

		/// <summary>
		/// Initializes the animator parameters.
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Summon", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of each cycle, we send our current ability state to the animator.
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Summon", (_movement.CurrentState == CharacterStates.MovementStates.Ability5), _character._animatorParameters);
		}
		
		public virtual void SummonSkeletonPrefab()
		{
			GameObject skeleton = SkeletonList[Random.Range(0, SkeletonList.Count)];
			GameObject instantiate = Instantiate(skeleton);
			if (Offset != Vector3.zero)
			{
				instantiate.transform.position = this.transform.position + Offset;
			}
			else
			{
				// With no Offset the skeleton lands 1 to 3 units in front of the boss, since the
				// int Random.Range excludes 4.
				instantiate.transform.position = this.transform.position + Vector3.right * Random.Range(1, 4) * (_character.IsFacingRight ? 1 :-1);
			}
				
			// Every skeleton prefab needs Character and AIShootOnSightExtended components; the
			// handler is added if the prefab lacks it.
			instantiate.GetComponent<Character>().MovementState.ChangeState(CharacterStates.MovementStates.Ability4);
			if(!instantiate.GetComponent<NecroSummonHandler>()) instantiate.AddComponent<NecroSummonHandler>();
			instantiate.GetComponent<NecroSummonHandler>().Owner = this;
			// Gives the new skeleton a 3 second delay before its first attack.
			instantiate.GetComponent<AIShootOnSightExtended>()._attackCooldownLeft = 3;
			// The count rises with the list, so the two always match.
			SkeletonsLeft++;
			ActiveSkeletons.Add(instantiate);
		}

		public void RemoveSkeleton(GameObject skeleton)
		{
			SkeletonsLeft--;
			ActiveSkeletons.Remove(skeleton);
		}
	}
}
