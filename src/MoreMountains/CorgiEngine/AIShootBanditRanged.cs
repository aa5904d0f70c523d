/*
 * Chooses attacks for a ranged bandit enemy. On each attack-ready tick with a target in sight, it
 * either dodges by flipping and forcing a roll when the target is within 3 units, or fires the
 * child StaminaProjectileWeapon from a high or a low spawn point. SecondShot and EndSecondShot
 * only toggle the "SecondShot" animator flag.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
  public class AIShootBanditRanged : AIShootOnSightExtended
  {
    StaminaProjectileWeapon _pistol;
    /// <summary>
    /// Numerator of the roll chance out of 4. It grows on each close-range shot that doesn't roll,
    /// so the odds go 1/4, 2/4, 3/4, then 4/4, where the roll is certain. It returns to 1 after a
    /// roll.
    /// </summary>
    private int rollCount = 1;

    protected override void Start()
    {
      base.Start();
      _pistol = GetComponentInChildren<StaminaProjectileWeapon>();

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
      _pistol = GetComponentInChildren<StaminaProjectileWeapon>();

      if(_raycast && _character.MovementState.CurrentState != CharacterStates.MovementStates.Hit && _attackCooldownLeft <= 0)
      {
        ResetAnimationSpeed();
        ShootSetup();

        // Random.Range(0, 4) yields 0 to 3. For example, with rollCount 2 a draw of 0 or 1 rolls.
        if(Random.Range(0, 4) < rollCount && _raycast.distance <= 3f)
        {
          // The character turns around before the forced roll. The 0.5 cooldown and the early
          // return skip shooting on this tick.
          _character.Flip();
          GetComponent<CharacterRoll>().ForceRoll();
          _attackCooldownLeft = 0.5f;
          rollCount = 1;
          return;
        }
        else if(_raycast.distance <= 3f)
        {
          rollCount++;
        }

        randAttack = Random.Range(0, 10);
        // Values 0 to 4 (half the draws) lower the spawn offset by 1.5 with the LowShot animation;
        // values 5 to 9 fire from the origin without it.
        if(randAttack < 5)
        {
          _pistol.ProjectileSpawnOffset = new Vector3(0f, -1.5f, 0f);
          _animator.SetBool("LowShot", true);
        }
        else
        {
          _pistol.ProjectileSpawnOffset = new Vector3(0f, 0f, 0f);
          _animator.SetBool("LowShot", false);
        }
        _characterShoot.ShootStart();
        _attackCooldownLeft = attackCooldown;
        randAttack = -1;
      }
    }
  }
}
