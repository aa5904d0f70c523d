/*
 * Puts any Canvas on this object onto the UI sorting layer when it wakes.
 */
using UnityEngine;

public class DropdownWorkaround : MonoBehaviour
{
    private void Awake()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null) canvas.sortingLayerName = "UI";
    }
}
