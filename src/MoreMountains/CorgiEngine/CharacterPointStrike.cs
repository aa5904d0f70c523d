/*
 * Summons a damaging prefab where the first player stood when the cast began. PointStrike enters
 * Ability4 and stores that position. ApplyPointStrike later spawns the prefab there through
 * SummonPrefab, which sets the prefab's damage, schedules its destruction after Duration, places
 * it at the target plus Offset, shakes the camera and fires its pool spawn callback.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;
using System.Collections.Generic;
using System;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to summon a strike at the player's position
	/// </summary>
	public class CharacterPointStrike : CharacterAbility 
	{
		public GameObject Prefab;
		public Vector3 Offset = Vector3.zero;
		public float Duration = 2f;
		public int Damage = 300;
		public float AbilityCastTime;
        public List<GameObject> Effects;

		public List<GameObject> EffectsOnEnemy;

		/// <summary>
		/// Captured when the cast starts, so a player who moves before ApplyPointStrike runs is not
		/// followed.
		/// </summary>
		private Vector3 _target;

		/// <summary>
		/// Holds only the most recent summon; each call overwrites it.
		/// </summary>
		private GameObject eruption;

        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

		/// <summary>
		/// Left empty, so whatever the base class does on input is skipped and the strike starts
		/// only through a call to PointStrike.
		/// </summary>
		protected override void HandleInput()
		{
				
		}

		public virtual void PointStrike()
		{
            if (!AbilityPermitted
                || !IsOurStateOkay()
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
            {
                return;
            }

			// Ability4 is not in the guard, so calling this again during a strike is not rejected
			// and overwrites _target.
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);

			_target = LevelManager.Instance.Players[0].transform.position;
			PlayAbilityStartSfx();

		}

		public void ApplyPointStrike()
		{
			PlayAbilityUsedSfx();
			SummonPrefab(_target, true);
			// Pushes the PointStrike bool to the animator immediately instead of waiting for the
			// end of the cycle.
			UpdateAnimator();
		}

		public virtual void SetParticleEffects()
		{
			if (Effects != null)
				{
					foreach (GameObject Effect in Effects)
						{
							GameObject EffectInstance;
							EffectInstance = Instantiate(Effect);	
							// With worldPositionStays false, each effect keeps its prefab-local
							// placement relative to the character.
							EffectInstance.transform.SetParent(this.gameObject.GetComponentInParent<Character>().gameObject.transform, false);
						}
				}
		}


		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("PointStrike", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "PointStrike", (_movement.CurrentState == CharacterStates.MovementStates.Ability4), _character._animatorParameters);
		}

        public virtual GameObject SummonPrefab( Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            eruption = Instantiate(Prefab);
            // Destruction is scheduled before the checks below, so the instance is still removed
            // after Duration seconds if the method throws.
            Destroy(eruption, Duration);
            // The damage goes to the component on the root or, failing that, the first one found
            // among its children; a prefab with neither keeps its own damage.
            StaminaWeaponDamageOnTouch dmgPower = eruption.GetComponent<StaminaWeaponDamageOnTouch>();
            if (dmgPower == null)
                dmgPower = eruption.GetComponentInChildren<StaminaWeaponDamageOnTouch>();
            if (dmgPower != null)
                dmgPower.DamageCaused = Damage;
            if (eruption == null)
            {
                return null;
            }
            
            if (eruption.GetComponent<PoolableObject>() == null)
            {
            throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }

            // Offset is added in world space: a target of (4, 0, 0) with Offset (0, 1, 0) puts the
            // prefab at (4, 1, 0).
            eruption.transform.position = spawnPosition + Offset;



            eruption.gameObject.SetActive(true);
			Camera.main.GetComponent<CameraShake>().Shake(1f, 0.15f);

            if (triggerObjectActivation)
            {
                if (eruption.GetComponent<PoolableObject>() != null)
                {
                    eruption.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return eruption;
        }
	}
}
