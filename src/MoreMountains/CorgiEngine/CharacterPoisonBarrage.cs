/*
 * Rains projectiles around the character for a timed window. Barrage enters Ability2, shows the
 * particle object and starts EndBarrage. After AbilityCastTime seconds, EndBarrage forces the
 * state to Idle, clears the shoot override bool and hides the particles. During the window, each
 * SpawnBarrageProjectile call drops one projectile from above at a random horizontal offset.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a Character and it'll be able to rain projectiles from above
	/// </summary>
	public class CharacterPoisonBarrage : CharacterAbility 
	{
		public float AbilityCastTime;
        private float remainingDuration; 

		public List<GameObject> Effects;
        public GameObject BarrageProjectile;

		public GameObject Particles;

        protected override void Initialization()
        {
            base.Initialization();
			// Hidden at startup so the particles show only while a barrage runs.
			Particles.SetActive(false);
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

        public virtual void Barrage()
        {
            if (!AbilityPermitted
                || !IsOurStateOkay()
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
				|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			// Later calls are rejected while the state is Ability2, so only one barrage window
			// runs at a time.
			_movement.ChangeState(CharacterStates.MovementStates.Ability2);

			PlayAbilityStartSfx();
			StartCoroutine(EndBarrage());
			Particles.SetActive(true);
		}

		IEnumerator EndBarrage()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			// The state is set straight to Idle here instead of going through EndAbility.
			_movement.ChangeState(CharacterStates.MovementStates.Idle);
			_animator.SetBool ("ShootAnimOverride",false);
            Particles.SetActive(false);
		}

		public void SpawnBarrageProjectile()
		{
			PlayAbilityUsedSfx();
			GameObject obj = Instantiate(BarrageProjectile);
			Vector3 dest = LevelManager.Instance.Players[0].gameObject.transform.position;
			// Integer Random.Range excludes its upper bound, so the offset runs from -20 to 19.
			// With the character at x 5, the projectile appears between x -15 and 24, 30 units
			// above it.
			Vector3 position = this.transform.position + new Vector3(Random.Range(-20, 20), 30, 0);
    		obj.transform.position = position;
		}


		public virtual void SetParticleEffects()
		{
			if (Effects != null)
				{
					foreach (GameObject Effect in Effects)
						{
							GameObject EffectInstance;
							EffectInstance = Instantiate(Effect);	
							// The effect keeps its local placement under the character, then the
							// next lines shift it 3 units along world x toward the side the
							// character faces.
							EffectInstance.transform.SetParent(this.gameObject.GetComponentInParent<Character>().gameObject.transform, false);
							int direction=1;

							if(!this.gameObject.GetComponentInParent<Character>().IsFacingRight)
							{
							   direction=-1;
							} 
							
							EffectInstance.transform.position=(EffectInstance.transform.position)+(new Vector3(3*direction,0,0));
						}
				}
		}
            
		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Barrage", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the cycle, we update our animator's states
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "Barrage", (_movement.CurrentState == CharacterStates.MovementStates.Ability2), _character._animatorParameters);
		}
	}
}
