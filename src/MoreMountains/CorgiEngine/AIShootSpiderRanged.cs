/*
 * Makes a ranged spider AI punish targets that stay close, then back off to a firing position.
 * AttackBehaviour counts how long the sight ray reports a hit within 3 units, and after 3 unbroken
 * seconds the next attack is a web shot. RunAway then waits out the web cooldown, and
 * RunAwayToShoot turns the AI toward the side with more open space and sets a walk command on
 * AIWalkExtended. While that command is active, UpdateHandler skips the base update and keeps the
 * shot un-poised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;


namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(CharacterHandleStaminaWeapon))]
    [RequireComponent(typeof(AIWalkExtended))]
    public class AIShootSpiderRanged : AIShootOnSightExtended
    {
        protected CharacterLeapAttack _leapAttack;
        protected CorgiController _controller;
        private bool specialAttack;
        private float timeInPersonalSpace = 0f;
        private  bool webShoot = false;
        private AIWalkExtended _walk;
        protected override void Start()
        {
            base.Start();
            _leapAttack = GetComponent<CharacterLeapAttack>();
            _walk = GetComponent<AIWalkExtended>();
            _controller = GetComponent<CorgiController>();
        }

        protected override void UpdateHandler()
        {
            if (_walk.HasWalkCommand)
            {
                _characterShoot.PoisedToShoot = false;
            }
            else
            {
                base.UpdateHandler();
            }
        }

        protected override void AttackBehaviour()
        {
            // Any call without a hit within 3 units resets the counter. For example, 2.9 seconds
            // close followed by one frame away starts the count over.
            if(_raycast && _raycast.distance <= 3f)
            {
                timeInPersonalSpace += Time.deltaTime;

                if(timeInPersonalSpace >= 3f)
                {
                    timeInPersonalSpace = 0f;
                    webShoot = true;
                    Debug.Log("close");
                }
            }
            else
            {
                timeInPersonalSpace = 0f;
            }
            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                

                if(webShoot == true)
                {
                    GetComponent<CharacterWebShot>().WebShot();
                    _attackCooldownLeft = GetComponent<CharacterWebShot>().AbilityCooldown;
                    webShoot = false;
                    // The retreat starts only after the web's cooldown has passed, the same value
                    // used as the attack lockout.
                    StartCoroutine(RunAway(GetComponent<CharacterWebShot>().AbilityCooldown));
                }
                else
                {
                    _characterShoot.ShootStart();
                    _attackCooldownLeft = attackCooldown;
                    randAttack = -1;
                }


            }

        }

        /// <summary>
        /// Waits the given number of seconds of scaled time before starting the retreat.
        /// </summary>
        IEnumerator RunAway(float wait)
    {
            yield return new WaitForSeconds(wait);
            RunAwayToShoot();
        }

        /// <summary>
        /// Probes for obstacles to the left and right, each up to ShootDistance from an origin
        /// shifted by RaycastOriginOffset.x to that side, and picks the longer free run. A tie
        /// favours left. The chosen length becomes the walk distance. It also overwrites _raycast,
        /// which the attack checks read, until something assigns it again.
        /// </summary>
        public void RunAwayToShoot()
        {
            Vector2 castPoint;

            float testRange = 0;
            bool goLeft;

            castPoint.y = transform.position.y + RaycastOriginOffset.y;

            castPoint.x = transform.position.x - RaycastOriginOffset.x;

            _raycast = MMDebug.RayCast(castPoint, (Vector2)Vector3.left, ShootDistance, _walk.MoveOnSightObstaclesLayer, Color.yellow, true);

            if (_raycast)
            {
                testRange = _raycast.distance;
            }
            else
            {
                // No obstacle means the full ShootDistance is free on this side.
                testRange = ShootDistance;
            }

            goLeft = true;

            castPoint.x = transform.position.x + RaycastOriginOffset.x;

            _raycast = MMDebug.RayCast(castPoint, (Vector2)Vector3.right, ShootDistance, _walk.MoveOnSightObstaclesLayer, Color.yellow, true);

            if (_raycast)
            {
                // Right wins only with strictly more room. For example, left blocked at 4 and
                // right clear with ShootDistance 6 sets 6 and goes right.
                if (_raycast.distance > testRange)
                {
                    testRange = _raycast.distance;
                    goLeft = false;
                }
            }
            else
            {
                if (ShootDistance > testRange)
                {
                    testRange = ShootDistance;
                    goLeft = false;
                }
            }

            _walk.WalkCommandDistance = testRange;

            // Flips only when the current facing disagrees with the chosen side and leaves it
            // unchanged otherwise.
            if (goLeft && _character.IsFacingRight)
            {
                _character.Flip();
            }

            if (!goLeft && !_character.IsFacingRight)
            {
                _character.Flip();
            }

            // The starting X is recorded along with the distance. HasWalkCommand then makes
            // UpdateHandler skip the base update until the flag is cleared.
            _walk.HasWalkCommand = true;
            _walk.WalkCommandStartingX = transform.position.x;
        }

        public void SetCooldown(float cd)
        {
            _attackCooldownLeft = cd;
        }

    }
}
