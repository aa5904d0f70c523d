/*
 * Drives a goblin archer that picks between a knockback shot and a power shot with even odds. It
 * uses each ability's cast time as the cooldown.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootGoblinArcher : AIShootOnSightExtended
  {
    protected override void AttackBehaviour()
    {
      if(_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();
        // A new value is drawn only when randAttack is -1, so a value set beforehand picks the
        // shot. Both branches clear it back to -1.
        if (randAttack == -1)
        {
          randAttack = Random.Range(0, 10);
        }
        // Values 0 to 4 give a knockback shot. Values 5 to 9 give a power shot.
        if(randAttack < 5)
        {
          GetComponent<CharacterKnockbackShot>().KnockbackShot();
          _attackCooldownLeft = GetComponent<CharacterKnockbackShot>().AbilityCastTime;
          randAttack = -1;
        }
        else
        {
          GetComponent<CharacterPowerShot>().PowerShot();
          _attackCooldownLeft = GetComponent<CharacterPowerShot>().AbilityCastTime;
          randAttack = -1;
        }
      }
    }
  }
}
