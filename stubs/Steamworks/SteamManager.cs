// Stand-in for Steamworks.NET's SteamManager behaviour: starts the local Steam client and runs its callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    protected static SteamManager s_instance;
    protected bool m_bInitialized;

    /// The scene's SteamManager, created on first use like the original.
    protected static SteamManager Instance
    {
        get
        {
            if (s_instance == null) new GameObject("SteamManager").AddComponent<SteamManager>();
            return s_instance;
        }
    }

    public static bool Initialized => Instance.m_bInitialized;

    protected virtual void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    protected virtual void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        if (m_bInitialized) SteamAPI.Shutdown();
    }

    protected virtual void Update()
    {
        if (m_bInitialized) SteamAPI.RunCallbacks();
    }
}
