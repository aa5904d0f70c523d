// Stand-in for MoreMountains.Tools' ProgressBar: scales its foreground to the value's fraction.
using UnityEngine;

namespace MoreMountains.Tools
{
    public partial class ProgressBar : MonoBehaviour
    {
        public Transform ForegroundBar;
        public virtual void UpdateBar(float currentValue, float minValue, float maxValue, bool animate = false)
        {
            float progress = maxValue > minValue ? Mathf.Clamp01((currentValue - minValue) / (maxValue - minValue)) : 0f;
            if (ForegroundBar != null)
                ForegroundBar.localScale = new Vector3(progress, ForegroundBar.localScale.y, ForegroundBar.localScale.z);
        }
    }
}
