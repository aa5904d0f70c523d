/*
 * Drifts a TextMeshPro label upward while fading its alpha, grows it slightly and then shrinks it,
 * and destroys the object once its one-second lifetime runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingDamageText : MonoBehaviour
{
    private Color c;

    private float lifeTime = 1;

    // Start is called before the first frame update
    void Start()
    {
        c = GetComponent<TMPro.TextMeshPro>().color;
        transform.position += new Vector3(0, 1f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        lifeTime -= Time.deltaTime;

        transform.position += new Vector3(0, 0.05f, 0);

        // Alpha falls by 1 per second, so from 1 it drops below 0.65 after about 0.35 s, which
        // switches growing to shrinking.
        c.a -= Time.deltaTime * 1f;

        if (c.a < 0) c.a = 0;

        GetComponent<TMPro.TextMeshPro>().color = c;

        if (c.a > 0.65f)
        {
            transform.localScale += new Vector3(0.001f, 0.001f, 0.001f);
        }
        else
        {
            transform.localScale -= new Vector3(0.002f, 0.002f, 0.002f);

            if (transform.localScale.x < 0)
                transform.localScale = Vector3.zero;
        }


        if (lifeTime <= 0)
            Destroy(this.gameObject);
    }
}
