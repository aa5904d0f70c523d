// Stand-in for MoreMountains.Tools' MMLayers.
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class MMLayers
    {
        public static bool LayerInLayerMask(int layer, LayerMask layerMask)
        {
            return ((1 << layer) & layerMask.value) != 0;
        }
    }
}
