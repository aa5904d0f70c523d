/*
 * Controls a spider queen AI that charges at mid range and shoots otherwise. Start copies Damage
 * into the DamageArea's StaminaWeaponDamageOnTouch, so DamageArea must be assigned and carry that
 * component. A charge needs a target 8 to 12 units away and a spent ChargeCooldown timer. It
 * rolls, raises SecondShot and queues a strike that fires after the lockout and the roll.
 * XPowerAttack switches the damage area on for a tenth of a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootSpiderQueenCharger : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        private bool queueStrike = false;

        public GameObject DamageArea;

        private float _chargeCD = 0f;
        public int Damage = 250;
        public float ChargeCooldown = 16f;

        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
            // Damage is copied only here, so later changes to the field are not passed to the area
            // by this class.
            DamageArea.GetComponent<StaminaWeaponDamageOnTouch>().DamageCaused = Damage;
        }


        public void SecondShot()
        {
            _animator.SetBool("SecondShot", true);
        }

        public void EndSecondShot()
        {
            _animator.SetBool("SecondShot", false);
        }

        protected override void AttackBehaviour()
        {
            if(_chargeCD > 0)
            {
                _chargeCD -= Time.deltaTime; 
            }
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);

            // ChargeCooldown, 16 by default, starts counting when the charge begins, not when the
            // queued strike lands.
            if (visionRange && visionRange.distance >= 8f && visionRange.distance <= 12f && _attackCooldownLeft <= 0f && queueStrike == false && _chargeCD <= 0f)
            {
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 1f;
                SecondShot();
                ShootSetup();
                queueStrike = true;
                _chargeCD = ChargeCooldown;
            }
            else if (queueStrike && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
            {
                ResetAnimationSpeed();
                ShootSetup();
                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
                randAttack = -1;
                queueStrike = false;
            }
            else if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0
                && queueStrike == false)
            {
                ResetAnimationSpeed();
                ShootSetup();

                randAttack = Random.Range(0, 10);

                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
                randAttack = -1;


            }
        }


        /// <summary>
        /// Enables the damage area and schedules DisableAttack to hide it 0.1 seconds later.
        /// Calling this again before then starts a second timer.
        /// </summary>
        public void XPowerAttack()
        {
            DamageArea.SetActive(true);
            StartCoroutine(DisableAttack());
        }

        IEnumerator DisableAttack()
        {
            yield return new WaitForSeconds(.1f);
            DamageArea.SetActive(false);
        }
    }
}
