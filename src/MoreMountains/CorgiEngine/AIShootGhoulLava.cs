/*
 * Drives a lava ghoul enemy as a two-step charge. When the target is 8 to 12 units away, it forces
 * a roll, raises SecondShot and sets queueStrike. Once the cooldown ends and the roll is over, the
 * queued strike fires. Otherwise, close targets get a meteor throw or a normal shot. queueStrike
 * blocks both the charge and the normal attacks until the strike has fired.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootGhoulLava : AIShootOnSightExtended
  {
    AIWalkExtended _walk;
    bool queueStrike;

    protected override void Start()
    {
      base.Start();
      _walk = GetComponent<AIWalkExtended>();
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

      RaycastHit2D InfoRaycast = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow);

      // The range check uses the separate ViewDistance ray, not the base _raycast.
      if((bool)InfoRaycast && InfoRaycast.distance>=8f && InfoRaycast.distance<=12f && _attackCooldownLeft <= 0 && !queueStrike)
      {
        GetComponent<CharacterRoll>().ForceRoll(true);
        _attackCooldownLeft = 1f;
        SecondShot();
        ShootSetup();
        queueStrike = true;
        // Returning here stops the queued strike from firing on the same tick as the roll it
        // follows.
        return;
      }

       // The queued strike doesn't need a raycast hit. It waits only for the 1 second cooldown to
       // end and for the Rolling state to clear.
       if(queueStrike && _attackCooldownLeft <= 0 && _character.MovementState.CurrentState != CharacterStates.MovementStates.Rolling)
        {
            ResetAnimationSpeed();
            ShootSetup();
            _characterShoot.ShootStart();
            _attackCooldownLeft = attackCooldown;
            randAttack = -1;
            queueStrike = false;
        }

      else if(_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0 && !queueStrike)
      {
        ResetAnimationSpeed();
        ShootSetup();
        // From draws 0 to 9, values 0 to 3 (4 in 10) throw a meteor. The rest shoot.
        randAttack = Random.Range(0, 10);
        if (randAttack < 4)
        {
          GetComponent<CharacterGoblinMeteor>().Throw();
          _attackCooldownLeft = GetComponent<CharacterGoblinMeteor>().AbilityCastTime;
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
