// Stand-in for the Corgi Engine's WeaponAim: the weapon's current aim angles.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class WeaponAim : MonoBehaviour
    {
        public float CurrentAngle { get; set; }
        public float CurrentAngleRelative { get; set; }
    }
}
