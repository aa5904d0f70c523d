/*
 * Activates the objects in Arrows one at a time, spaced evenly over RainDuration. It then destroys
 * its own object once twice RainDuration has passed since the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace MoreMountains.CorgiEngine
{	
	public class ArrowRainManager : MonoBehaviour
	{
        public float RainDuration;
        public List<GameObject> Arrows;

        int arrowsShot;
        float elapsedTime;

        private void Start()
        {
            arrowsShot = 0;
        }

        private void Update()
        {
            if (arrowsShot < Arrows.Count)
            {
                // Example: RainDuration 2 with 4 arrows activates one every 0.5 seconds. An empty
                // list skips this branch, so nothing divides by zero, and the object is destroyed
                // after twice RainDuration.
                if (elapsedTime >= RainDuration / Arrows.Count)
                {
                    Arrows[arrowsShot].SetActive(true);
                    arrowsShot++;
                    elapsedTime = 0f;
                }
                elapsedTime += Time.deltaTime;

            } else
            {
                if (elapsedTime > RainDuration * 2)
                {
                    Destroy(this.gameObject);
                }
                elapsedTime += Time.deltaTime;
            }
        } 
    }
}
