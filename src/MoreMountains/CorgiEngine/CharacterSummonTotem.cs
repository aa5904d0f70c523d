using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that spawns a totem and shields the boss until the totem calls DestroyTotem.
	/// </summary>
	public class CharacterSummonTotem : CharacterAbility
	{
		public float AbilityCastTime;

		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public GameObject TotemPrefab;
		public GameObject ShieldEffect;
		public bool TotemAlive;

		/// <summary>
		/// Sets the ability description into the test box.
		/// </summary>
		/// <returns>The box text.</returns>
		public override string HelpBoxText() 
		{
			return "BOSS ABILITY - Summon Totem";
		}

		public virtual void SummonTotem()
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
				// we do nothing and exit
				)
			{
				return;
			}
			// else we set our movement state to ability3
			_movement.ChangeState(CharacterStates.MovementStates.Ability3);
			// we play our start sfx
			PlayAbilityStartSfx();
		}

		public void SummonTotemApplyEffect()
		{
			PlayAbilityUsedSfx();
			SetParticleEffects();

			// The totem spawns 7 units to the right of the boss whichever way it faces; the prefab
			// must carry a TotemHandler.
			GameObject newTotem = SummonTotemPrefab(transform.position+Vector3.right*7);
			TotemAlive = true;
			// Invulnerability is lifted only by DestroyTotem.
			_health.Invulnerable = true;
			newTotem.GetComponent<TotemHandler>().Owner = this;
			ShieldEffect.SetActive(true);
		}

		protected virtual void EndSummon()
		{
			base.EndAbility();
		}

		public void DestroyTotem()
		{
			TotemAlive = false;
			_health.Invulnerable = false;
			ShieldEffect.SetActive(false);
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
			MMAnimator.UpdateAnimatorBool(_animator, "Summon", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);
		}
		
		/// <summary>
		/// Causes the characterAbility to emit a new totem at the given position
		/// </summary>
		public virtual GameObject SummonTotemPrefab(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			// we instantiate a new object and make sure it's not null
			GameObject instantiatedTotem = Instantiate(TotemPrefab);
			// Left null, the caller's GetComponent on the result throws.
			if (instantiatedTotem == null)
			{
				return null;
			}

			// we position the object
			instantiatedTotem.transform.position = spawnPosition;
			// we set it active
			instantiatedTotem.gameObject.SetActive(true);

			// we check if we need to trigger our object on spawn methods
			if (triggerObjectActivation && (instantiatedTotem.GetComponent<PoolableObject>() != null))
			{
				instantiatedTotem.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
			}
			// we return our object
			return instantiatedTotem;
		}
	}
}
