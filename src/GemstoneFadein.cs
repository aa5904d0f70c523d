/*
 * Drives the material's "_Threshold" shader float to dissolve a gemstone into view. FadeIn arms
 * the fade, Update lowers the value each frame, and once it reaches zero the parent
 * AmuletManager's object is deactivated. Visible and Invisible set the end values directly,
 * without fading.
 */
using UnityEngine;

public class GemstoneFadein : MonoBehaviour
{
    public Gemstone gem;

    private float threshold;

    public bool fadeIn;

    // Start is called before the first frame update
    void Start()
    {
        threshold = 1.1f;
    }

    public void FadeIn()
    {
        threshold = 1.1f;
        fadeIn = true;
    }

    public void Visible()
    {
        threshold = 0;
        gameObject.GetComponent<Renderer>().material.SetFloat("_Threshold", threshold);
    }

    public void Invisible()
    {
        threshold = 1.1f;
        gameObject.GetComponent<Renderer>().material.SetFloat("_Threshold", threshold);
    }

    // Update is called once per frame
    void Update()
    {
        if(threshold > 0 && fadeIn)
        {
            // Starting at 1.1 and dropping by 0.2 per second, the fade takes about 5.5 s.
            threshold -= Time.deltaTime / 5f;
            gameObject.GetComponent<Renderer>().material.SetFloat("_Threshold", threshold);
        }

        if(threshold <= 0 && fadeIn)
        {
            fadeIn = false;

            gameObject.GetComponentInParent<AmuletManager>().gameObject.SetActive(false);
        }
    }
}
