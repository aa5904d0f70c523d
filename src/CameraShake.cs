using System.Collections;
using UnityEngine;

/// Shakes the camera it sits on: random offsets of the given magnitude for the duration, then back in place.
public class CameraShake : MonoBehaviour
{
    public void Shake(float duration, float magnitude)
    {
        StopAllCoroutines();
        StartCoroutine(Shaking(duration, magnitude));
    }

    IEnumerator Shaking(float duration, float magnitude)
    {
        Vector3 origin = transform.localPosition;
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * magnitude;
            yield return null;
        }
        transform.localPosition = origin;
    }
}
