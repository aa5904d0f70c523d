using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Boss ability that drops a prison prefab on the first player's position.
	/// </summary>
	public class CharacterSpearPrison : CharacterAbility
	{
		public float AbilityCastTime;
		public int PrisonDamage = 75;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public GameObject PrisonPrefab;

		private GameObject prison;

		public virtual void Prison()
		{
			if ( (!AbilityPermitted)
					|| (!IsOurStateOkay())
					|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				    || (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
							|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3) )
			{
				return;
			}

			// Uses Ability4, which the guard above does not check, so calling Prison again during
			// Ability4 enters it again.
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			
		}
		/// <summary>
		/// Animation event. The start sound plays here and not in Prison, so it lines up with the
		/// moment the prison appears.
		/// </summary>
		public void ApplyPrison()
		{
			PlayAbilityStartSfx();
			SetParticleEffects();
			// Targets Players[0] only, one unit above its pivot, and throws if the level has no
			// players.
			SummonPrisonPrefab(LevelManager.Instance.Players[0].transform.position+Vector3.up, true);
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
				}
			}
		}




		////////ANIM/////////
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Prison", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability's cycle, we update our animator with our current state
		/// </summary>
		public override void UpdateAnimator()
		{
			// Nothing in this class leaves Ability4, so the Prison bool stays true until another
			// component changes the state.
			MMAnimator.UpdateAnimatorBool(_animator, "Prison", _movement.CurrentState == CharacterStates.MovementStates.Ability4, _character._animatorParameters);

		}




		public virtual GameObject SummonPrisonPrefab(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate the target object
			prison = Instantiate(PrisonPrefab);
			// prison keeps only the latest instance; earlier prisons are left alone and are not
			// destroyed here.
			if (prison == null) { return null; }
			if (prison.GetComponent<PoolableObject>() == null)
			{
				// Throws when PrisonPrefab lacks PoolableObject, even though it is instantiated
				// directly.
				throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
			}
			prison.transform.position = spawnPosition;

			// we activate the object
			prison.gameObject.SetActive(true);

			// we trigger its spawn only if needed
			if (triggerObjectActivation && (prison.GetComponent<PoolableObject>() != null))
			{
				prison.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
			}
			return prison;
		}

	}
}
