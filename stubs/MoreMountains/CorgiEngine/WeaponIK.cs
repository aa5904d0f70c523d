// Stand-in for the Corgi Engine's WeaponIK: the hand targets the animator would reach for.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class WeaponIK : MonoBehaviour
    {
        public Transform LeftHandTarget { get; protected set; }
        public Transform RightHandTarget { get; protected set; }

        public virtual void SetHandles(Transform leftHand, Transform rightHand)
        {
            LeftHandTarget = leftHand;
            RightHandTarget = rightHand;
        }
    }
}
