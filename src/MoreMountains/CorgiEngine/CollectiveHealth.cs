/*
 * Makes several health components share one hit-point pool: a manager component holds the pool and
 * its children mirror its value, so damage to any member lowers the whole group. Damage first
 * scales the incoming value by the attacker's buff and, for players, the level modifier. Targets
 * without a Character, or carrying a ThrownObject, then take a plain subtraction. Other targets go
 * through blocking, rolling, critical hits, status effects, interruption and shield absorption
 * before the pooled subtraction, hit sounds, effects and camera shake. Each hit ends in
 * ApplyDamage with the health measured before the shield, and the sourceAbility and oldSource
 * fields carry state between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class CollectiveHealth : Health
    {
        /// <summary>
        /// True on the component that owns the pool; Damage then uses Children, otherwise it uses
        /// Manager.
        /// </summary>
        public bool IsManager = false;
        /// <summary>
        /// Pool owner that a non-manager subtracts from and copies its CurrentHealth back from.
        /// </summary>
        public CollectiveHealth Manager;
        /// <summary>
        /// Members whose CurrentHealth is overwritten with the pool value after a manager or lethal
        /// hit.
        /// </summary>
        public List<CollectiveHealth> Children;
       
        public override void Damage(int damage, GameObject instigator, float flickerDuration, float invincibilityDuration = 0, bool NoInterrupt = false)
        {
            if (Invulnerable)
            {
                return;
            }

            // Any stored source other than None or NoDirection is cleared before the hit is
            // judged, so only NoDirection survives into the block check.
            if (oldSource != AbilityType.None && oldSource != AbilityType.NoDirection)
            {
                oldSource = AbilityType.None;
                sourceAbility = AbilityType.None;
            }

            if (instigator != null && instigator.GetComponentInParent<CharacterHandleStaminaWeapon>() != null)
            {
                CharacterHandleStaminaWeapon chs = instigator.GetComponentInParent<CharacterHandleStaminaWeapon>();
                if (chs != null && chs.DamageBuff > 0)
                {
                    // The cast truncates, so 10 damage with a 1.25 buff becomes 12, not 12.5.
                    damage = (int)(damage * chs.DamageBuff);
                }
            }

            if (GlobalLevelList.Instance != null && _character != null && _character.CharacterType == Character.CharacterTypes.Player)
            {
                damage = (int)(damage * LevelManager.Instance.DamageModifier);
            }

            // Non-character or thrown targets skip blocking, shields and the shared pool; the
            // amplified value is subtracted from this component alone and ApplyDamage runs only
            // for a positive hit, with the health from before the subtraction.
            if (_character == null || GetComponent<ThrownObject>() != null)
            {
                float initialHealth = CurrentHealth;


                damage = (int)(damage * DamageAmplifier);
                CurrentHealth -= damage;


                if (damage > 0)
                {
                    ApplyDamage(damage, instigator, initialHealth);
                }
                return ;
            }

            // stamWeap becomes the target's own current weapon unless it is a bow; weapon is still
            // null when this block ends.
            StaminaWeapon weapon = null;
            StaminaMeleeWeapon stamWeap = null;
            if (GetComponent<CharacterHandleStaminaWeapon>() != null)
            {
                if (GetComponent<CharacterHandleStaminaWeapon>().CurrentWeapon.StaminaWeaponType == WeaponTypes.Bow)
                {
                    weapon = null;
                }
                else
                {
                    stamWeap = (StaminaMeleeWeapon)GetComponent<CharacterHandleStaminaWeapon>().CurrentWeapon;
                    weapon = null;
                }
            }

            if (instigator != null && instigator.GetComponentInParent<Character>() != null && instigator.GetComponentInParent<CharacterHandleStaminaWeapon>() != null)
            {
                // weapon holds the attacker's current weapon, and later drives the critical roll,
                // interruption, hit sounds and effects.
                weapon = instigator.GetComponentInParent<CharacterHandleStaminaWeapon>().CurrentWeapon;
            }


            // Hits of 2 or less, or with no instigator, are never blocked. Projectiles are blocked only when their
            // horizontal direction points at the facing side. Melee hits are blocked when the two
            // characters face opposite ways, or when the source is NoDirection.
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Blocking && damage > 2 && instigator != null)
            {
                if (instigator.GetComponentInParent<Character>() == null)
                {
                    //Projectile attack
                    Projectile proj = instigator.GetComponent<Projectile>();
                    if (proj != null)
                    {
                        // Direction.x must be exactly 1 or -1, so a projectile moving right is
                        // blocked only by a target facing left, and any diagonal direction gets
                        // through.
                        if ((proj.Direction.x == 1 && GetComponent<Character>().IsFacingRight == false) || (proj.Direction.x == -1 && GetComponent<Character>().IsFacingRight == true))
                        {
                            // The block is credited to the projectile's owner rather than the
                            // projectile object.
                            BlockAttack(proj.GetOwner());
                            return ;
                        }
                    }
                }
                else
                {
                    if (instigator.GetComponentInParent<Character>().IsFacingRight == true && GetComponent<Character>().IsFacingRight == false ||
                    instigator.GetComponentInParent<Character>().IsFacingRight == false && GetComponent<Character>().IsFacingRight == true || sourceAbility == AbilityType.NoDirection)
                    {
                        BlockAttack(instigator);
                        // A melee block also knocks the attacker back, using the target's melee
                        // weapon and the attacker's weapon.
                        InterruptKnockback(instigator, stamWeap, weapon);
                        
                        // A NoDirection source is consumed by the block so it cannot force a block
                        // on the next hit.
                        if (sourceAbility == AbilityType.NoDirection)
                        {
                            oldSource = AbilityType.None;
                            sourceAbility = AbilityType.None;
                        }
                        return ;
                    }
                }
            }

            // Rolling ignores the hit completely, after the block check and before any status
            // effect or health change, and leaves sourceAbility as it was.
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                return ;
            }

            bool iscritical = IsThisACriticalHit(weapon);
            if (iscritical)
            {
                // Critical hits are 1.5 times with truncation, so 7 becomes 10.
                damage = (int)(damage * 1.5f);
            }

            // Stun, slow, fear and wake-up are applied before the shield, so they still land when
            // the shield absorbs everything.
            CheckForStuns(instigator);
            CheckForSlows(instigator);
            CheckForFear(instigator);
            WakeUp();

            if (damage > 0)
            {
                if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Attacking)
                {
                    // Bosses can be interrupted only by a GenericStun source.
                    if (!IsBoss || sourceAbility == AbilityType.GenericStun)
                    {
                        // Random.Range on integers returns 0 to 99, so a ChanceToBeInterrupted of
                        // 25 interrupts one hit in four on average.
                        if (Random.Range(0, 100) < ChanceToBeInterrupted && weapon != null && !NoInterrupt)
                        {
                            _character.GetComponent<CharacterHandleStaminaWeapon>().InterruptAttack();
                            Interrupt(stamWeap, instigator);
                        }
                    }

                }
                // A target already at zero health stops here when the hit is positive, provided
                // its InitialHealth is not zero.
                if (( CurrentHealth <= 0) && (InitialHealth != 0))
                {
                    return ;
                }
            }

            // The shown number is the amplified value before the shield, so it can exceed what the
            // pool loses.
            DamageText(((int)(damage * DamageAmplifier)), iscritical);


            // Passed to ApplyDamage at the end so the reaction compares against health before the
            // shield absorbed anything.
            float healthBeforeShield = CurrentHealth;

            if (ShieldValue > 0)
            {
                // With shield 5 and damage 8, damage drops to 3 and the shield empties; with
                // shield 10, the shield drops to 2 and damage becomes 0.
                if (ShieldValue <= damage)
                {
                    damage -= ShieldValue;
                    ShieldValue = 0;
                }
                else
                {
                    ShieldValue -= damage;
                    damage = 0;
                }
            }

            // Hits left at 1 or 0 after the shield skip the pool, sounds, effects and shake, but
            // still reach ApplyDamage below.
            if (damage > 1)
            {
                // The amplifier is applied after the shield, so the shield absorbs unamplified
                // points.
                damage = (int)(damage * DamageAmplifier);
                if (IsManager)
                {
                    CurrentHealth -= damage;

                    // Every child is synced and killed once the shared value reaches zero or
                    // below.
                    foreach (var child in Children)
                    {
                        child.CurrentHealth = CurrentHealth;

                        if (child.CurrentHealth <= 0)
                        {
                            child.Kill();
                        }
                    }
                }
                else
                {
                    // A child writes into the manager's pool; siblings are resynced here only when
                    // the pool reaches zero.
                    Manager.CurrentHealth -= damage;
                    CurrentHealth = Manager.CurrentHealth;

                    if (Manager.CurrentHealth <= 0)
                    {
                        // Invulnerable is cleared before Kill is called on the manager.
                        Manager.Invulnerable = false;
                        Manager.Kill();

                        foreach (var child in Manager.Children)
                        {
                            child.CurrentHealth = CurrentHealth;

                            if (child.CurrentHealth <= 0)
                            {
                                child.Kill();
                            }
                        }
                    }
                }

                // For AI targets, the PlayedHitSound flag on _chsw lets one swing play only a
                // single hit sound; combo point 1 plays the second hit sound, 2 the third, a
                // secondary attack its own, and anything else the first.
                if (weapon != null && !_chsw.PlayedHitSound && _character.CharacterType == Character.CharacterTypes.AI)
                {
                    if (weapon.ComboPoints == 1)
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit2, weapon.hitSfxDelay2));
                    }
                    else if (weapon.ComboPoints == 2)
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit3, weapon.hitSfxDelay3));
                    }
                    else if (weapon.SecondaryAttack)
                    {
                        PlayHitSfx(weapon.WeaponHitSecondary);
                    }
                    else
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit1, weapon.hitSfxDelay1));
                    }
                    _chsw.PlayedHitSound = true;
                }

                // Player targets get the same sound choice without the once-per-swing flag.
                if (weapon != null && _character.CharacterType == Character.CharacterTypes.Player)
                {
                    if (weapon.ComboPoints == 1)
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit2, weapon.hitSfxDelay2));
                    }
                    else if (weapon.ComboPoints == 2)
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit3, weapon.hitSfxDelay3));
                    }
                    else if (weapon.SecondaryAttack)
                    {
                        PlayHitSfx(weapon.WeaponHitSecondary);
                    }
                    else
                    {
                        StartCoroutine(PlaySfxIn(weapon.WeaponHit1, weapon.hitSfxDelay1));
                    }
                }

                if (stamWeap != null)
                {
                    // A successful hit cuts short the target's own melee swing.
                    stamWeap.WeaponStop();
                }

                // A half-second incapacitation applies only when an attacker weapon is known and
                // the target is not already in Hit or an ability state.
                if (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit
                    && _character.MovementState.CurrentState != CharacterStates.MovementStates.Ability1
                    && _character.MovementState.CurrentState != CharacterStates.MovementStates.Ability2
                    && _character.MovementState.CurrentState != CharacterStates.MovementStates.Ability3
                    && weapon != null && !NoInterrupt)
                {
                    Incapacitate(0.5f, false);
                }

                // Secondary melee attacks also knock the target back.
                if (instigator != null && instigator.GetComponentInParent<StaminaMeleeWeapon>() != null)
                {
                    if (instigator.GetComponentInParent<StaminaMeleeWeapon>().SecondaryAttack)
                    {
                        InterruptKnockback(instigator, instigator.GetComponentInParent<StaminaMeleeWeapon>(), weapon);
                    }
                }

                // Particle effects run only for hits with no pending ability source and no
                // projectile-weapon component on the attacker's weapon.
                if (sourceAbility == AbilityType.None && weapon != null && weapon.GetComponent<StaminaProjectileWeapon>() == null)
                {
                    StaminaMeleeWeapon meleeWeapon = (StaminaMeleeWeapon)weapon;

                    if (meleeWeapon != null)
                    {
                        meleeWeapon.SetParticleEffects();
                        meleeWeapon.SetParticleEffectsOnYourEnemy(_character.gameObject);
                    }
                }
                PlayHitSfx();

                if (_character.CharacterType != Character.CharacterTypes.Player)
                {
                    if(weapon != null)
                    if (weapon.ComboPoints == 1)
                    {
                        Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.1f);
                    }
                    else if (weapon.ComboPoints == 2)
                    {
                            if(weapon.StaminaWeaponType == WeaponTypes.Sword)
                        {
                            // A sword's third combo hit adds a shield of 5 percent of the modified
                            // maximum health on _chsw's Health, so 200 grants 10; restarting
                            // ShieldDuration resets its timer.
                            _chsw.GetComponent<Health>().ShieldValue += (int)(_chsw.GetComponent<Health>().ModifiedMaximumHealth * 0.05f);
                            _chsw.GetComponent<Health>().UpdateHealthBar();
                            StopCoroutine("ShieldDuration");
                            StartCoroutine("ShieldDuration");
                        }
                        Camera.main.GetComponent<CameraShake>().Shake(0.2f, 0.2f);
                    }
                    else
                    {
                        Camera.main.GetComponent<CameraShake>().Shake(0.1f, 0.1f);
                    }
                }

                if (_character.CharacterType != Character.CharacterTypes.Player && instigator != null && instigator.GetComponentInParent<CharacterHandleStaminaWeapon>() != null)
                {
                    // The attacker gains conviction only when it hits a non-player target.
                    instigator.GetComponentInParent<CharacterHandleStaminaWeapon>().GainConviction();
                }
            }



            // ApplyDamage receives the post-shield damage together with the health from before the
            // shield.
            ApplyDamage(damage, instigator, healthBeforeShield);

            // Cleared so the next hit starts without an ability source; the early returns above
            // skip this reset.
            sourceAbility = AbilityType.None;
        }

    }
}
