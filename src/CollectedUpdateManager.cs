/*
 * Runs shared per-frame work from one scene object. Update first invokes every delegate added
 * through RegisterUpdateCallback, then calls Respawn on each FallingPlatform in the platforms
 * list. Instance keeps the first component to run Awake, but every copy still builds its own empty
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class CollectedUpdateManager : MonoBehaviour
{
    public System.Action cbUpdate;
    public static CollectedUpdateManager Instance;

    public List<FallingPlatform> platforms;

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        platforms = new List<FallingPlatform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (cbUpdate != null)
        {
            cbUpdate();
        }

        if(platforms.Count > 0)
        {
            foreach(FallingPlatform platform in platforms)
            {
                platform.Respawn();
            }
        }
    }

    public void RegisterUpdateCallback(System.Action cb)
    {
        // Delegates combine as a multicast, so adding the same method twice makes it run twice per
        // frame, and each unregister removes one occurrence.
        cbUpdate += cb;
    }

    public void UnregisterUpdateCallback(System.Action cb)
    {
        cbUpdate -= cb;
    }
}
