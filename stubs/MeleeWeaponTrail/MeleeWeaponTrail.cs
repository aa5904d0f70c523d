// Stand-in for the MeleeWeaponTrail asset: a weapon trail whose points live _lifeTime seconds (drawing is not modelled).
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    public float _lifeTime = 1f;
}
