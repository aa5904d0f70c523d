/*
 * Drives a demon champion enemy. It mixes rare ranged abilities at distance with a weighted roll
 * of shot, whirlwind spin, arrow rain and shadow armor once a target is in range. AIWalkExtended
 * takes priority: while it holds a walk command, shooting is disarmed and the base update is
 * skipped. Each ability sets the shared cooldown to its own cast time, so at most one action
 * usually starts per ready tick.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootDemonChampion : AIShootOnSightExtended
  {
    public bool UsesSwing = false;

    AIWalkExtended _walk;
    protected override void Start()
    {
      base.Start();
      _walk = GetComponent<AIWalkExtended>();
    }

    protected override void UpdateHandler()
    {
      // Clearing PoisedToShoot every tick during a walk command stops a pending shot from firing
      // while the champion moves.
      if (_walk.HasWalkCommand)
      {
        _characterShoot.PoisedToShoot = false;
        return;
      }
      else
      {
        // Turns off the spin component before the normal update runs. This happens on every tick
        // without a walk command.
        GetComponent<CharacterWhirlwindSpin>().Spin.enabled = false;
        base.UpdateHandler();
      }
    }

    protected override void AttackBehaviour()
    {
      // A separate ray that reaches the walker's ViewDistance. It lets far targets, 4 units or
      // more away, trigger abilities that the base _raycast may not see.
      RaycastHit2D InfoRaycast = MMDebug.RayCast(_raycastOrigin, _direction, GetComponent<AIWalkExtended>().ViewDistance, TargetLayerMask, Color.yellow);

      // A draw of 0 to 9 out of 0 to 999 gives a 1% chance per ready tick. The whirl check below
      // only runs if this branch didn't start a cooldown.
      if ((bool)InfoRaycast && InfoRaycast.distance >= 4f && _attackCooldownLeft <= 0 && Random.Range(0,1000) < 10)
      {
        ShootSetup();
        GetComponent<CharacterArrowRain>().ArrowRain();
        _attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;
      }

      if ((bool)InfoRaycast && InfoRaycast.distance >= 4f && _attackCooldownLeft <= 0 && Random.Range(0, 1000) < 10)
      {
        ShootSetup();
        GetComponent<CharacterWhirlwindSpin>().Whirl();
        _attackCooldownLeft = GetComponent<CharacterWhirlwindSpin>().AbilityCastTime;
      }

      if (_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();
        // Reset on every attack, so PowerAttack is true only for a shot whose coin flip set it.
        _animator.SetBool("PowerAttack", false);
        randAttack = Random.Range(0, 10);
        // From draws 0 to 9: 0 to 2 shoot, 3 to 4 whirl, 5 to 7 arrow rain, and 8 shadow armor. A
        // 9 matches no branch, so the cooldown stays expired and the next tick rolls again.
        if(randAttack < 3)
        {
          if (Random.Range(0, 2) == 1)
          {
            _animator.SetBool("PowerAttack", true);
          }
            _characterShoot.ShootStart();
          _attackCooldownLeft = attackCooldown;
        }
        else if(randAttack < 5)
        {
          GetComponent<CharacterWhirlwindSpin>().Whirl();
          _attackCooldownLeft = GetComponent<CharacterWhirlwindSpin>().AbilityCastTime;
        }
        else if(randAttack < 8)
        {

            GetComponent<CharacterArrowRain>().ArrowRain();
            _attackCooldownLeft = GetComponent<CharacterArrowRain>().AbilityCastTime;

        }
        else if(randAttack < 9)
        {
          // Shadow armor is cast only when it isn't already active. Otherwise the roll becomes a
          // normal shot.
          if (GetComponent<CharacterShadowArmor>().isActive)
          {
            if (Random.Range(0, 2) == 1)
            {
              _animator.SetBool("PowerAttack", true);
            }
            _characterShoot.ShootStart();
            _attackCooldownLeft = attackCooldown;
          }
          else
          {
            GetComponent<CharacterShadowArmor>().ShadowArmor();
            _attackCooldownLeft = GetComponent<CharacterShadowArmor>().AbilityCastTime;
          }
        }
      }
    }
  }
}
