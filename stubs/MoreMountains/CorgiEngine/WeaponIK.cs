// Stand-in for the Corgi Engine's WeaponIK: no animator IK here, so the hand targets go nowhere.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class WeaponIK : MonoBehaviour
    {
        public virtual void SetHandles(Transform leftHand, Transform rightHand) { }
    }
}
