/*
 * Cycles an Image's sprite through the sprites loaded from a Resources path at framesPerSecond,
 * looping forever.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

class GifPlayer : MonoBehaviour
{
	public int columns = 2;
	
	public int rows = 2;
	
	public float framesPerSecond = 10f;

	public string resourceName;

	Sprite[] sprites;

    public int index;

    public Image image;

    void Start()
	{
		sprites = Resources.LoadAll<Sprite>(resourceName);
		StartCoroutine(updateTiling());
	}

	private IEnumerator updateTiling()
	{
        while (true)
        {
            index++;
            // The index wraps at rows*columns, so the loaded set must hold at least that many
            // sprites; with the 2x2 default and a starting index of 0, frames show as 1, 2, 3, 0
            // because the increment comes before the first display.
            if (index >= rows * columns) index = 0;
            image.sprite = sprites[index];
            yield return new WaitForSeconds(1.0f / framesPerSecond);
        }
    }
}
