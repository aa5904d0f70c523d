/*
 * At start, sets this object's Text to one tip chosen at random from Tips.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RandomTipChooser : MonoBehaviour 
{
    public List<string> Tips;

	// Use this for initialization
	void Start () 
    {
        Text t = GetComponent<Text>();

        t.text = Tips[Random.Range(0, Tips.Count)];
	}
}
