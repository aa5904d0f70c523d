/*
 * Implements the blink strike. Teleport leaves an effect at the current spot, jumps to the x of a
 * random entry in TeleportPoints, leaves a second effect there and enters Ability2. DoExplosion
 * later spawns the explosion and enables the strike circle, and EndExplosion ends the ability and
 * disables the circle again.
 */
using UnityEngine;
using MoreMountains.Tools;
using System.Collections.Generic;

namespace MoreMountains.CorgiEngine
{
    [AddComponentMenu("Corgi Engine/Character/Abilities/Character Blink Strike")]
    public class CharacterBlinkStrike : CharacterAbility
    {
        public float AbilityCastTime;
        public GameObject Particles;
        public GameObject TeleportEffect;
        public GameObject ExplosionEffect;
        public List<GameObject> TeleportPoints;
        float _initialY;
        public CircleCollider2D StrikeArea;
        bool doExplosion;
        public int Damage = 250;

        protected override void Initialization()
        {
            base.Initialization();
            InitializeDamageArea();
            // The strike circle stays off until DoExplosion, so it only hurts during the
            // explosion.
            DisableDamageArea();
        }

        /// <summary> 
        /// Every frame, runs the base ability processing
        /// </summary>
        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

        protected virtual void InitializeDamageArea()
        {


            StrikeArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
            StrikeArea.isTrigger = true;
        }

        public virtual void Teleport()
        {
            // Bails out if the ability is not permitted, the base state check fails, or any of the
            // Ability1 to Ability3 states is running, so it never interrupts another of these
            // abilities.
            if (!AbilityPermitted
            || !IsOurStateOkay()
            || _movement.CurrentState == CharacterStates.MovementStates.Ability1
            || _movement.CurrentState == CharacterStates.MovementStates.Ability2
            || _movement.CurrentState == CharacterStates.MovementStates.Ability3)
            {
                return;
            }

            PlayAbilityStartSfx();
            doExplosion = false;

            GameObject telEffect = Instantiate(TeleportEffect);
            telEffect.transform.position = this.transform.position;

            // The int overload of Random.Range excludes its maximum, so any index from 0 to Count
            // - 1 can be chosen.
            Vector3 temp = TeleportPoints[Random.Range(0, TeleportPoints.Count)].transform.position;
            // Only x changes; y and z are kept, so the character arrives at its current height.
            this.transform.position = new Vector3(temp.x, this.transform.position.y, this.transform.position.z);

            telEffect = Instantiate(TeleportEffect);
            telEffect.transform.position = this.transform.position;
            
            // ShootAnimOverride stays set through the whole strike and is cleared only in
            // EndExplosion.
            _animator.SetBool("ShootAnimOverride", true);

            _movement.ChangeState(CharacterStates.MovementStates.Ability2);
        }

        protected virtual void EnableDamageArea()
        {
            StrikeArea.enabled = true;
        }

        protected virtual void DisableDamageArea()
        {
            StrikeArea.enabled = false;
        }

        public void DoExplosion()
        {
            GameObject expEffect = Instantiate(ExplosionEffect);
            expEffect.transform.position = this.transform.position;
            EnableDamageArea();
        }

        public void EndExplosion()
        {

            _animator.SetBool("ShootAnimOverride", false);
            base.EndAbility();
            DisableDamageArea();
        }

        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Explosion", AnimatorControllerParameterType.Bool);
                        
        }       

        /// <summary>
        /// At the end of the cycle, we send our current speed to our animator
        /// </summary>
        public override void UpdateAnimator()
        {
            // Explosion follows the Ability2 state, so it is already true once Teleport finishes,
            // before DoExplosion runs.
            MMAnimator.UpdateAnimatorBool(_animator, "Explosion", (_movement.CurrentState == CharacterStates.MovementStates.Ability2), _character._animatorParameters);
        }
    }
}
