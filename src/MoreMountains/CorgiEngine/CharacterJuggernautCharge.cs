/*
 * Runs a charge at the first player as a state machine inside the Ability4 movement state, driven
 * by windup, postCharge and finishPostCharge. JuggerCharge starts the windup. ApplyJuggerCharge
 * ends it and issues a walk command sized to stop 3 units short of the player, with the damage
 * area and charge effect on. When the walk command ends, ProcessAbility turns off the charge
 * effect and area, spawns EndChargeEffect and enters postCharge. The ability ends only after
 * EndPostCharge has set finishPostCharge. Outside Ability4, or once the character is dead,
 * ProcessAbility keeps the area and effect off, clears the post-charge flags and pulls a long
 * AIShootJuggernaut cooldown down to 1.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterJuggernautCharge : CharacterAbility {

		public float AbilityCastTime;

        public List<GameObject> Effects;

        public GameObject JuggernautChargeAreaDamage;
        public GameObject EndChargeEffect;
        public GameObject JuggerChargeEffect;

        private AIWalkExtended _walk;

        public int Damage = 50;

        public float SpeedBoost = 3f;

        public bool windup;
        public bool postCharge;
        /// <summary>
        /// Set by EndPostCharge and consumed in ProcessAbility, which clears it together with
        /// postCharge when it ends the ability.
        /// </summary>
        public bool finishPostCharge;

        private AIShootJuggernaut _shoot;

		protected override void Initialization()
        {
	        base.Initialization();
			_walk = GetComponent<AIWalkExtended>();
            // Damage is copied here only once, so later changes to Damage do not reach the area.
            // The area object needs a StaminaWeaponDamageOnTouch component.
            JuggernautChargeAreaDamage.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            _shoot = GetComponent<AIShootJuggernaut>();
        }


	    public override void ProcessAbility ()
	    {
			base.ProcessAbility();

			if ((_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4) && (_character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead))
			{
				Jiggle();

				// The postCharge check makes this run once per charge; on later passes postCharge
				// is true and the block is skipped.
				if (!_walk.HasWalkCommand && !windup && !finishPostCharge && !postCharge)
				{
                    postCharge = true;
                    JuggerChargeEffect.SetActive(false);
                    //post charge effect
                    GameObject explosion = Instantiate(EndChargeEffect);
                    explosion.transform.position = transform.position;
   
                    JuggernautChargeAreaDamage.SetActive(false);
				}

                // Only EndPostCharge sets finishPostCharge, so the ability stays in the PostCharge
                // animation until that call arrives.
                if (!_walk.HasWalkCommand && !windup && finishPostCharge)
                {
                    postCharge = false;
                    finishPostCharge = false;
                    EndAbility();
                    
                }
			}
            else
            {
                JuggernautChargeAreaDamage.SetActive(false);
                JuggerChargeEffect.SetActive(false);

                postCharge = false;
                finishPostCharge = false;

                // A cooldown of 8 becomes 1, while one of 4 is left alone; only cooldowns above 5
                // are shortened.
                if (_shoot._attackCooldownLeft > 5)
                {
                    _shoot._attackCooldownLeft = 1;
                }
            }
		}

		public virtual void JuggerCharge()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay())
	            || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
                || (_movement.CurrentState == CharacterStates.MovementStates.Ability4))
	        {
	            return;
	        }

	        // Ability4 is also in the guard, so a charge in progress cannot be restarted.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability4);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();

            windup = true;
	    }

		public void ApplyJuggerCharge()
		{
			windup = false;
	        PlayAbilityStartSfx();

            // Trace: the caster at x 20 and the player at x 5 give 15 - 3 = 12 units.
            // LevelManager.Instance.Players must hold at least one player.
            _walk.WalkCommandDistance = Mathf.Abs(transform.position.x - LevelManager.Instance.Players[0].transform.position.x) - 3;

			_walk.HasWalkCommand = true;
			_walk.WalkCommandStartingX = transform.position.x;
			_walk.WalkCommandBoost = SpeedBoost;


            JuggernautChargeAreaDamage.SetActive(true);
            JuggerChargeEffect.SetActive(true);
            SetParticleEffects();
        }

        //animation event
        public void EndPostCharge()
        {
            finishPostCharge = true;
        }

        /// <summary>
        /// Besides the base behaviour, this sets the AIShootJuggernaut cooldown to 0 and turns off
        /// the area and charge effect, so neither outlives the ability even if it ends mid-charge.
        /// </summary>
        public override void EndAbility()
        {
            base.EndAbility();

            GetComponent<AIShootJuggernaut>()._attackCooldownLeft = 0f;   

            JuggernautChargeAreaDamage.SetActive(false);
            JuggerChargeEffect.SetActive(false);

        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    
                    GameObject explosion = Instantiate(effect);
                    explosion.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int direction = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        direction = -1;
                    }
                    explosion.transform.position += new Vector3(3 * direction, 0, 0);
                }
            }
        }

		protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("ChargeWarmup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("Charge", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("PostCharge", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        // The three bools are mutually exclusive within Ability4: windup selects ChargeWarmup,
	        // the run itself selects Charge, and postCharge selects PostCharge.
	        MMAnimator.UpdateAnimatorBool(_animator, "ChargeWarmup", ((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && windup && !postCharge), _character._animatorParameters);  
            MMAnimator.UpdateAnimatorBool(_animator, "Charge", ((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && !windup && !postCharge), _character._animatorParameters);  
            MMAnimator.UpdateAnimatorBool(_animator, "PostCharge", ((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && !windup && postCharge), _character._animatorParameters);
        }

	}
}
