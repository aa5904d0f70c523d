/*
 * Picks the next attack for a bat enemy, using the _drain flag as a one-step combo. A wing buffet
 * arms _drain. When UsesDrainLife is set, the next ready tick runs the life drain, even without a
 * raycast hit, and then disarms it. Otherwise the bat shoots.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootBat : AIShootOnSightExtended
  {
    public bool UsesDrainLife = false;

    protected bool _drain = false;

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
      // The queued drain needs no target raycast. It sets the cooldown to the drain's cast time,
      // which normally keeps the next block from acting on the same tick.
      if (_drain && UsesDrainLife && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();
        GetComponent<CharacterLifeDrain>().Drain();
        _attackCooldownLeft = GetComponent<CharacterLifeDrain>().AbilityCastTime;
        _drain = false;
      }

      if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();
        randAttack = Random.Range(0, 10);
        // With draws from 0 to 9, the buffet chance is 3 in 10 (values 0 to 2). With UsesDrainLife
        // it rises to 5 in 10 (values 0 to 4).
        if (randAttack < 3 || (UsesDrainLife && randAttack < 5))
        {
          GetComponent<CharacterWingBuffet>().WingBuffet();
          _attackCooldownLeft = GetComponent<CharacterWingBuffet>().AbilityCastTime;
          // Set even when UsesDrainLife is false, but the drain branches also require
          // UsesDrainLife.
          _drain = true;
        }
        else if(_drain && UsesDrainLife)
        {
          GetComponent<CharacterLifeDrain>().Drain();
          _attackCooldownLeft = GetComponent<CharacterLifeDrain>().AbilityCastTime;
          _drain = false;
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
