/*
 * Gives the sword mob a single attack. Whenever the target is seen, the mob is not being hit and
 * the cooldown has run out, it fires the sword shot ability and waits that ability's
 * AbilityCastTime before the next one.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class AIShootSwordMob : AIShootOnSightExtended
    {
        /// <summary>
        /// Attacks the player when the cooldown allows it
        /// </summary>
        protected override void AttackBehaviour()
        {
            
            if (_raycast && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && (_attackCooldownLeft <= 0))
            {
                ResetAnimationSpeed();
                ShootSetup();
                GetComponent<CharacterSwordMobShot>().SwordShot();
                _attackCooldownLeft = GetComponent<CharacterSwordMobShot>().AbilityCastTime;
            }
        }
    }
}
