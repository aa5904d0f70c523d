/*
 * Drives an armoured AI that pauses its attack logic while walking on command. Otherwise it
 * chooses between a spin at mid range and a random swing or shot. UpdateHandler ticks the dash
 * cooldown down only when no walk command is active, so that timer freezes during a forced walk.
 * AttackBehaviour then spins when a target is 8 to 12 units away and both cooldowns are spent.
 */
using UnityEngine;
using MoreMountains.Tools;



namespace MoreMountains.CorgiEngine
{
    public class AIShootIronClad : AIShootOnSightExtended
    {
        private AIWalkExtended _walk;

        public float dashCd = 0f;

        private bool doADash = false;

        protected override void Start()
        {
            base.Start();
            _walk = GetComponent<AIWalkExtended>();
        }
        protected override void UpdateHandler()
        {
            // While a walk command runs, base.UpdateHandler is skipped entirely and the shot is
            // un-poised.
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

            // The spin takes priority over the close-range attacks. It locks attacks for the
            // spin's cast time and sets a fixed 5-second dash cooldown.
            if (visionRange && visionRange.distance >= 8f && visionRange.distance <= 12f && _attackCooldownLeft <= 0f && dashCd <= 0f)
            {
                GetComponent<CharacterWhirlwindSpin>().Whirl();
                _attackCooldownLeft = GetComponent<CharacterWhirlwindSpin>().AbilityCastTime;
                dashCd = 5f;
                ShootSetup();
            }
            else if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();

                // Integer Random.Range(0, 10) returns 0 to 9. Rolls 0 to 4 swing, with the swing's
                // cast time as the lockout, and rolls 6 to 9 fire the ranged shot.
                randAttack = Random.Range(0, 10);

                if (randAttack < 5)
                {
                    GetComponent<CharacterSkeletonSwing>().Strike();
                    _attackCooldownLeft = GetComponent<CharacterSkeletonSwing>().AbilityCastTime;
                }
                if (randAttack >= 6)
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }

            }
        }

    }
}
