/*
 * Gives a shielded AI a block reaction that comes before its normal shot. When it sees a target
 * and the first player is mid-attack, it blocks, and its own attack cooldown is pushed out by the
 * length of the block.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootGoblinShielder : AIShootOnSightExtended
    {
        public float BlockDuration = 1.5f;
        protected override void AttackBehaviour()
        {
            if (canBlock && _raycast
                         && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                         && LevelManager.Instance.Players[0].MovementState.CurrentState ==
                         CharacterStates.MovementStates.Attacking
                         && _blockCooldownLeft <= 0)
            {
                _animator.SetBool("ShootAnimOverride", false);
                _characterShoot.PoisedToShoot = false;
                GetComponent<CharacterBlock>().AIBlock(BlockDuration);
                _blockCooldownLeft = BlockCooldown;
                // With a positive BlockDuration, this cooldown makes the shot check below fail on
                // this same call, so the AI holds fire while it blocks. For example, 1.5 holds it
                // for 1.5 seconds of countdown.
                _attackCooldownLeft = BlockDuration;
            }

            if (_raycast
                && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                _characterShoot.ShootStart();
                _attackCooldownLeft = attackCooldown;
            }
        }

    }
}
