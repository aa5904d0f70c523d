/*
 * Activates a shuffled list of spike objects one at a time, spread evenly over EruptionDuration,
 * then destroys its own object two seconds after the last one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class EruptionManager : MonoBehaviour
    {
        public List<GameObject> Spikes;
        public float EruptionDuration;

        private int shots;
        private float elapsedTime;

        /// Use this for initialization
        void Start()
        {
            shots = 0;
            MMLists.Shuffle(Spikes);
        }

        // Update is called once per frame
        void Update()
        {
            if (shots < Spikes.Count)
            {
                // Example: 4 spikes over 2 seconds gives one every 0.5 s, the first after 0.5 s.
                // An empty list skips this branch and goes straight to the two-second wait.
                if (elapsedTime >= EruptionDuration / Spikes.Count)
                {
                    Spikes[shots].SetActive(true);
                    shots++;
                    elapsedTime = 0;
                }
                elapsedTime += Time.deltaTime;
            }
            else
            {
                if (elapsedTime > 2f)
                {
                    Destroy(gameObject);
                }
                elapsedTime += Time.deltaTime;
            }
        }
    }
}
