/*
 * FrostArmor enters the Ability3 movement state and plays the start sound. FrostArmorApplyEffect
 * then spawns the particle effects, registers this ability with ArmorRemover, makes the character
 * invulnerable and shows the shield. DestroyArmor removes the protection by clearing IsProtected,
 * the Health invulnerability and the shield together, so the three stay in step. The "FrostArmor"
 * animator bool follows the Ability3 state.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterFrostArmor : CharacterAbility {

		public float AbilityCastTime;

        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;

        public LichFrostArmorRemover ArmorRemover;

        public GameObject ShieldEffect;
        /// <summary>
        /// Mirrors _health.Invulnerable: both are set in FrostArmorApplyEffect and both are cleared
        /// in DestroyArmor.
        /// </summary>
        public bool IsProtected = false;

		public virtual void FrostArmor()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay()) || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
	        {
	            return;
	        }

	        // Ability4 is not in the guard, so this cast can start from that state, while Ability1
	        // to Ability3 block it.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability3);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();
	    }

        /// <summary>
        /// ArmorRemover must be assigned. It receives this component, so it holds a reference back
        /// to the ability whose armor it tracks.
        /// </summary>
        public void FrostArmorApplyEffect()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();

            // enable armor
            ArmorRemover.EnableArmor(this);

            IsProtected = true;

            _health.Invulnerable = true;

            //activate shield
            ShieldEffect.SetActive(true);
        }

        /// <summary>
        /// Leaves the movement state untouched and only lifts the protection; calling it when no
        /// armor is up just writes the same false values again.
        /// </summary>
        public void DestroyArmor()
        {
            IsProtected = false;

            _health.Invulnerable = false;

            //deactivate shield
            ShieldEffect.SetActive(false);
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
	        RegisterAnimatorParameter("FrostArmor", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "FrostArmor", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);  
	    }

	}
}
