/*
 * Runs a teleport-and-dash attack as a small state machine inside the Ability4 movement state.
 * Dash shows the character, teleports it to a random x between the two edges and starts a windup.
 * ApplyDash ends the windup and issues a walk command toward one edge with the damage area active.
 * ProcessAbility then watches _walk: when the first walk command ends it sends the character back
 * toward the other edge, and when that one ends it hides the character, returns to Idle and sets
 * the AIShootGhost timers. The fields windup, dashesDone and lastDashRight keep these steps in
 * order.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterGhostDash : CharacterAbility {

		public float AbilityCastTime;

        public List<GameObject> Effects;

        public GameObject DashAreaDamage;

        public GameObject EdgeLeft;
        public GameObject EdgeRight;

        public GameObject TeleportEffect;

        public SkinnedMeshRenderer smr;

        private AIWalkExtended _walk;

        public int Damage = 50;

        public float DashBoost = 6f;

        /// <summary>
        /// True from Dash until ApplyDash. While it is set, ProcessAbility starts no dash and the
        /// animator shows DashWindup instead of Dash.
        /// </summary>
        private bool windup;

        /// <summary>
        /// Counts dashes completed after the first. A value of 0 means the opening dash from
        /// ApplyDash is running; 1 means the return dash from AnotherDash is.
        /// </summary>
        private float dashesDone;
        private bool lastDashRight;

		protected override void Initialization()
        {
	        base.Initialization();
			_walk = GetComponent<AIWalkExtended>();
		}

	    public override void ProcessAbility ()
	    {
			base.ProcessAbility();

			if ((_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability4))
			{
				Jiggle();

                // Trace: ApplyDash starts dash one with dashesDone at 0. When its walk command
                // ends, this branch raises dashesDone to 1 and starts dash two. When that ends,
                // the branch below finishes the ability.
                if (!_walk.HasWalkCommand && !windup && dashesDone < 1)
				{
                    dashesDone++; // 2 dashes total
					AnotherDash();
				}

				else if (!_walk.HasWalkCommand && !windup && dashesDone >= 1)
				{
					DashAreaDamage.SetActive(false);

                    GameObject effect1 = Instantiate(TeleportEffect, transform);
                    effect1.transform.position += Vector3.up*2;

                    //teleport sprite off
                    smr.enabled = false;
					// Leaving Ability4 stops this block from running again and turns off both dash
					// animator bools.
					_movement.ChangeState(CharacterStates.MovementStates.Idle);
                    // set shoot cooldown
                    GetComponent<AIShootGhost>()._attackCooldownLeft = 3;
                    GetComponent<AIShootGhost>().TimeTillDash = 3f;
				}
        	}
		}

		public virtual void Dash()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay()
	            || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)))
	        {
	            return;
	        }


            GameObject effect = Instantiate(TeleportEffect, transform);
            effect.transform.position += Vector3.up * 2;

            //teleport sprite on
            smr.enabled = true;
            

            //teleport position
            transform.position = new Vector3(Random.Range(EdgeLeft.transform.position.x + 5, EdgeRight.transform.position.x - 5), transform.position.y, transform.position.z);

	        // The x was picked at least 5 units inside each edge: with EdgeLeft at 0 and EdgeRight
	        // at 30, the caster lands somewhere from 5 to 25, keeping its y and z.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability4);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();

            windup = true;
            // Resetting here makes each new cast perform the full pair of dashes, whatever state a
            // previous cast left behind.
            dashesDone = 0;
            lastDashRight = false;
	    }

		public void ApplyDash()
		{
			windup = false;
	        PlayAbilityUsedSfx();

            // The int overload excludes the upper bound, so this yields 0 or 1 and picks right or
            // left with even odds.
            if (Random.Range(0, 2) == 1)
			{
				if (!_character.IsFacingRight)
				{
					_character.Flip();
				}

                // walk right
                lastDashRight = true;
				// The walk is sized to the gap to the chosen edge: at x 12 with EdgeRight at 30,
				// it covers 18 units.
				_walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeRight.transform.position.x);
			}
			else // else go left
            {
				if (_character.IsFacingRight)
				{
					_character.Flip();
				}

                lastDashRight = false;
				_walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeLeft.transform.position.x);
			}

			_walk.HasWalkCommand = true;
			_walk.WalkCommandStartingX = transform.position.x;
            _walk.WalkCommandBoost = DashBoost;


            DashAreaDamage.SetActive(true);
            SetParticleEffects();
        }

        // direction of next dash opposite of last
        private void AnotherDash()
        {

            // Goes the opposite way from lastDashRight, so after a dash toward the right edge this
            // one heads back toward the left edge.
            if (!lastDashRight)
            {
                if (!_character.IsFacingRight)
                {
                    _character.Flip();
                }

                // walk right
                lastDashRight = true;
                _walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeRight.transform.position.x);
            }
            else // else go left
            {
                if (_character.IsFacingRight)
                {
                    _character.Flip();
                }

                lastDashRight = false;
                _walk.WalkCommandDistance = Mathf.Abs(transform.position.x - EdgeLeft.transform.position.x);
            }

            _walk.HasWalkCommand = true;
            _walk.WalkCommandStartingX = transform.position.x;
            _walk.WalkCommandBoost = DashBoost;


            DashAreaDamage.SetActive(true);
            SetParticleEffects();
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
                    // Shifts each effect 3 units ahead of the character in the facing direction,
                    // after parenting has placed it relative to the character.
                    explosion.transform.position += new Vector3(3 * direction, 0, 0); 
                }
            }
        }


		protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("DashWindup", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("Dash", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "DashWindup", ((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && windup), _character._animatorParameters);  
            MMAnimator.UpdateAnimatorBool(_animator, "Dash", ((_movement.CurrentState == CharacterStates.MovementStates.Ability4) && !windup), _character._animatorParameters);  
        }


	}
}
