using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

/// What GlobalWeaponManager hands out for one entity: its weapons, damage, cooldown, sounds and hit effects.
[System.Serializable]
public class WeaponHandler
{
    public Entity Entity;
    public float AttackCooldown = 1f;
    public int Damage = 10;
    public AudioClip AttackHit;
    public AudioClip AttackStart;
    public List<GameObject> EffectsOnEnemy;
    public List<GameObject> EffectsOnYourWeapon;
    public StaminaWeapon SwordWeapon;
    public StaminaWeapon BowWeapon;
}
