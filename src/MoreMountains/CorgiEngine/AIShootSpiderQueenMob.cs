/*
 * Drives a spider queen mob AI with a two-leg dash, a dash hitbox and a random ranged move set.
 * UpdateHandler hides the hitbox on death. While a walk command runs, it freezes the dash cooldown
 * and skips the base update; otherwise it calls the base. The first dash fires at a target 8 to 12
 * units away. Once that roll ends, the AI flips and dashes back, with the hitbox shown for each
 * leg.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootSpiderQueenMob : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        public GameObject DashDamageArea;

        public float dashCd = 0f;

        private bool doADash = false;

        private bool queueDash = false;

        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }
        protected override void UpdateHandler()
        {
            if(_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                DashDamageArea.SetActive(false);
            }
            if (_walk.HasWalkCommand)
            {
                _characterShoot.PoisedToShoot = false;
            }
            else
            {
                if (dashCd > 0)
                {
                    dashCd -= Time.deltaTime;
                }
                base.UpdateHandler();
            }
        }

        protected override void AttackBehaviour()
        {
            RaycastHit2D visionRange = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow, true);


            // The hitbox is hidden here and turned on again in the dash branches, so it stays on
            // only while rolling or on the call that starts a dash.
            if(_character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
            {
                DashDamageArea.SetActive(false);
            }
            if (visionRange && visionRange.distance >= 8f && visionRange.distance <= 12f && _attackCooldownLeft <= 0f && queueDash == false && dashCd <= 0f)
            {
                DashDamageArea.SetActive(true);
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 1f;
                dashCd = 3f;
                ShootSetup();
                queueDash = true;
            }
            else if (queueDash && _attackCooldownLeft <= 0f && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
            {
                DashDamageArea.SetActive(true);
                _character.Flip();
                GetComponent<CharacterRoll>().ForceRoll(true);
                _attackCooldownLeft = 3f;
                ShootSetup();
                queueDash = false;
            }
            else if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // Rolls run 0 to 9. Rolls 0 to 2 fire a web shot, using the web's AbilityCooldown
                // as the lockout; 3 to 5 call lightning; 6 to 9 fire the normal shot.
                randAttack = Random.Range(0, 10);
                if (randAttack < 3)
                {
                    GetComponent<CharacterWebShot>().WebShot();
                    _attackCooldownLeft = GetComponent<CharacterWebShot>().AbilityCooldown;
                    randAttack = -1;
                }
                else if (randAttack < 6)
                {
                    GetComponent<CharacterLightningStrike>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterLightningStrike>().AbilityCastTime;
                    randAttack = -1;
                }
                else
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }
            }


        }

    }
}
