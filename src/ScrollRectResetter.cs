/*
 * Scrolls the ScrollRect on this object back to its top each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectResetter : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }
}
