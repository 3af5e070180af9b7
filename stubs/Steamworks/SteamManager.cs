// Stand-in for Steamworks.NET's SteamManager component, written from what src/ calls. As in Steamworks.NET,
// reading Initialized when no SteamManager exists makes one on a new "SteamManager" GameObject; its Awake keeps
// the first instance across scene loads and runs SteamAPI.Init, its Update runs SteamAPI.RunCallbacks, and
// destroying it shuts the API down.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    protected static SteamManager s_instance;
    protected bool m_bInitialized;

    protected static SteamManager Instance
    {
        get { return s_instance == null ? new GameObject("SteamManager").AddComponent<SteamManager>() : s_instance; }
    }

    public static bool Initialized
    {
        get { return Instance.m_bInitialized; }
    }

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    protected virtual void OnEnable()
    {
        if (s_instance == null) s_instance = this;
    }

    protected virtual void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        if (!m_bInitialized) return;
        SteamAPI.Shutdown();
    }

    protected virtual void Update()
    {
        if (!m_bInitialized) return;
        SteamAPI.RunCallbacks();
    }
}
