/*
 * Spins a UI RectTransform at the given degrees per second using unscaled time, so it keeps
 * turning while Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpin2DNoTimescale : MonoBehaviour
{

    public float spinX = 0;
    public float spinY = 0;
    public float spinZ = 100.0f;

    private RectTransform _rt;

    // Start is called before the first frame update
    void Start()
    {
        _rt = GetComponent<RectTransform>();
        StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        while (true)
        {
            _rt.Rotate(Time.unscaledDeltaTime * spinX, Time.unscaledDeltaTime * spinY, Time.unscaledDeltaTime * spinZ);
            // A zero-length realtime wait resumes the loop on a following frame.
            yield return new WaitForSecondsRealtime(0);
        }
    }
}
