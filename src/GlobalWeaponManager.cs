/*
 * Keeps weapon handlers and finds the one whose Entity equals a given entity, or null when none
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;

public class GlobalWeaponManager : Singleton<GlobalWeaponManager>
{
    public List<WeaponHandler> Weapons;
    
    public WeaponHandler GetWeapon(Entity entity)
    {
        return Weapons.Where(wh => wh.Entity == entity).SingleOrDefault();
    }
}
