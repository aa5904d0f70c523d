/*
 * Drives a Frankenstein ghoul enemy with a four-hit combo and an enrage phase. A combo resets the
 * attacks counter and raises the SecondShot animator flag. AttackCounter, called from outside on
 * each hit, ends the shot and clears the flag once 4 hits are counted. Once enraged, the ghoul
 * never starts a combo and fires normal shots with the enrage cooldown.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootGhoulFranken : AIShootOnSightExtended
  {
    AIWalkExtended _walk;
    CharacterEnrage _enrage;
    Health _health;

    /// <summary>
    /// Hits landed in the current combo. Only the combo branch resets it to 0.
    /// </summary>
    protected int attacks;

    protected override void Start()
    {
      base.Start();
      _walk = GetComponent<AIWalkExtended>();
      _enrage = GetComponent<CharacterEnrage>();
      _health = GetComponent<Health>();
    }

    public void SecondShot()
    {
      _animator.SetBool("SecondShot", true);
    }

    public void EndSecondShot()
    {
      _animator.SetBool("SecondShot", false);
    }

    public void AttackCounter()
    {
      attacks++;
      // At the fourth counted hit, the attack is ended, so a combo lasts four hits.
      if(attacks >= 4)
      {
        _characterShoot.FinishAttack();
        EndSecondShot();
      }
    }

    protected override void AttackBehaviour()
    {
      RaycastHit2D InfoRaycast = MMDebug.RayCast(_raycastOrigin, _direction, _walk.ViewDistance, TargetLayerMask, Color.yellow);

      if(_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();

        // Random.Range(0,3) yields 0 to 2, so each eligible tick has a 1 in 3 chance to enrage.
        // The !Enraged check keeps enrage from firing again.
        if(_health.LowerThan(0.5f) && !_enrage.Enraged && Random.Range(0,3) == 1)
        {
          GetComponent<CharacterEnrage>().Enrage();
          // The fixed 1.2 second pause follows the enrage cast and doesn't use attackCooldown.
          _attackCooldownLeft = 1.2f;
          randAttack = -1;
        }
        else
        {
          if (_enrage.Enraged)
          {
            // Forcing 9 skips the combo branch (below 4), so an enraged ghoul only uses single
            // shots.
            randAttack = 9;
          }
          else
          {
            randAttack = Random.Range(0, 10);
          }
          if (randAttack< 4)
          {
            attacks = 0;
            SecondShot();
            _characterShoot.ShootStart();
            // The combo waits twice the normal cooldown. For example, a cooldown of 1.5 gives 3
            // seconds.
            _attackCooldownLeft = attackCooldown *2;
            randAttack = -1;
          }
          else
          {
            if (_enrage.Enraged)
            {
              // The enraged shot passes the enrage cooldown to ShootStart and also uses it as the
              // AI cooldown, so both stay in step.
              _characterShoot.ShootStart(false, _enrage.EnragedCooldownOnOtherAbilities);
              _attackCooldownLeft = _enrage.EnragedCooldownOnOtherAbilities;
            }
            else
            {
              _characterShoot.ShootStart();
              _attackCooldownLeft = attackCooldown;
            }
            randAttack = -1;
          }
        }
      }
    }
  }
}
