/*
 * At start, shows one sprite chosen at random from Images on this object's Image component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RandomImageChooser : MonoBehaviour 
{
    public List<Sprite> Images;

    private Image _image;

	// Use this for initialization
	void Start () 
    {
        _image = GetComponent<Image>();

        _image.sprite = Images[Random.Range(0, Images.Count)];
	}
}
