/*
 * FrozenTomb enters the Ability1 movement state and plays the start sound. ApplyFrozenTombEffect
 * then spawns the particle effects and drops IceCrystal copies at random horizontal offsets from
 * the caster, each set to deal Damage. The "FrozenTomb" animator bool follows the Ability1 state.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterFrozenTomb : CharacterAbility {

		public float AbilityCastTime = 2f;
		public int Damage = 50;
		/// <summary>
		/// A float count compared against an int loop index, so a fractional value rounds up: 4
		/// gives four crystals and 2.5 gives three.
		/// </summary>
		public float Tombs = 4;

        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;

        [Header("Effect Area")]
        public Vector2 TombArea = new Vector2(-10, 10);
        /// <summary>
        /// Needs a StaminaWeaponDamageOnTouch on itself or on a child, because each spawned copy
        /// has its damage set through that component.
        /// </summary>
        public GameObject IceCrystal;

		public override string HelpBoxText() { return "BOSS ABILITY - Frozen Tomb"; }

		public virtual void FrozenTomb()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay() || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)))
	        {
	            return;
	        }

	        // Ability4 is not in the guard, so this cast can start from that state, while Ability1
	        // to Ability3 block it.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability1);

            // we play our sounds fx
            PlayAbilityStartSfx();
	    }

        public void ApplyFrozenTombEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();

            for (int i = 0; i < Tombs; i++)
            {
                // spawn crystal
                GameObject tomb = GameObject.Instantiate(IceCrystal);
                // The float Random.Range can return either end point, so a crystal may land
                // exactly on an edge of TombArea.
                tomb.transform.position = transform.position + new Vector3(Random.Range(TombArea.x, TombArea.y), 0, 0);
                // set damage
                tomb.GetComponentInChildren<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            }
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {

                    GameObject explosion = Instantiate(effect);
                    explosion.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                }
            }
        }

		protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("FrozenTomb", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "FrozenTomb", (_movement.CurrentState == CharacterStates.MovementStates.Ability1), _character._animatorParameters);  
	    }

	}
}
