/*
 * Sets a slider from a toggle: on gives 0.45 and off gives 0. A coroutine polls every 0.1 s until
 * both references exist, applies the value once, then disables the slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ToggleSlider : MonoBehaviour
{
    public Toggle _toggle;
    public Slider _slider;

    private void Start()
    {
        StartCoroutine(InitialUpdate());

    }

    /// <summary>
    /// This does nothing while either reference is missing.
    /// </summary>
    public void UpdateSlider() {
        if (_slider != null && _toggle != null)
            _slider.value = _toggle.isOn ? .45f : 0f;
    }
    System.Collections.IEnumerator InitialUpdate()
    {
        while (_slider == null || _toggle == null)
            yield return new WaitForSeconds(.1f);
        _slider.value = _toggle.isOn ? .45f : 0f;
        _slider.enabled = false;
    }
}
