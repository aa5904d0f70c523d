/*
 * Drives a goblin shaman enemy that summons critters, casts acid rain or shoots. The
 * acidRainInProgress timer counts down every update. While it is positive, an acid rain roll
 * becomes a normal shot, so rains never overlap.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootGoblinShaman : AIShootOnSightExtended
  {
    /// <summary>
    /// Seconds left in the current acid rain. Zero or negative means no rain is active.
    /// </summary>
    private float acidRainInProgress;
    protected override void UpdateHandler()
    {
      base.UpdateHandler();
      // Decremented after the base update, whether or not an attack happens. It keeps going below
      // zero without any lower clamp.
      acidRainInProgress -= Time.deltaTime;
    }

    protected override void AttackBehaviour()
    {
      if(_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();
        if(randAttack == -1)
        {
          // Random.Range(1, 10) yields 1 to 9. So 1 to 3 summon (3 in 9), 4 to 5 try acid rain (2
          // in 9), and 6 to 9 shoot (4 in 9).
          randAttack = Random.Range(1, 10);
        }
        if (randAttack < 4)
        {
          GetComponent<CharacterSummonCritter>().SummonCritter();
          _attackCooldownLeft = GetComponent<CharacterSummonCritter>().AbilityCastTime;
          randAttack = -1;
        }
        else if (randAttack < 6)
        {
          if(acidRainInProgress <= 0)
          {
            GetComponent<CharacterAcidRain>().AcidRain();
            _attackCooldownLeft = GetComponent<CharacterAcidRain>().AbilityCastTime;
            // The timer is set to the rain's full duration, not to its cast time, so the next rain
            // waits until this one has ended.
            acidRainInProgress = GetComponent<CharacterAcidRain>().AcidRainDuration;
          }
          else
          {
            _characterShoot.ShootStart();
            _attackCooldownLeft = attackCooldown;
          }
          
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
