/*
 * Keeps one scene controller alive across scene loads and routes scene changes. Named scenes go
 * through the Loading scene, whose SceneChange then loads GameInfo.sceneName. F4 or Alt+Enter
 * toggles full screen from any scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSystem : SingletonOBJ<SceneSystem>
{

    void Awake()
    {
        // The first instance persists across loads. Any copy found when a scene that also contains
        // one loads destroys itself.
        var instances = FindObjectsOfType<SceneSystem>();
        if (instances.Length == 1)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.F4) || (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Return)))
        {
            // Passes the opposite of the current full-screen flag, so each key press toggles the
            // mode.
            Singleton<SetScreen>._instence.SetResolution(!Singleton<UserData>._instence.fullMode);
        }
    }
    public void SetSceneName(string _sceneName)
    {
        Singleton<UnitManager>._instence.ClearList();
        // SceneManager.LoadScene completes on the next frame, so sceneName, set on the following
        // line, is ready before the Loading scene reads it.
        SceneManager.LoadScene("Loading");
        Singleton<GameInfo>._instence.sceneName = _sceneName;
    }

    public void SetBossSceneName(int num)
    {
        SceneManager.LoadScene("Loading");
        Singleton<GameInfo>._instence.sceneName = "Boss";
    }

    /// <summary>
    /// Main stages open the Stage scene; every other mission type opens SubMission.
    /// </summary>
    public void GoPlayScene()
    {
        if(Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage)
        {
            SceneManager.LoadScene("Stage");
        }else
        {
            SceneManager.LoadScene("SubMission");
        }
    }

    /// <summary>
    /// A main boss mission with missionInfo[1] equal to 0 goes on to the Boss scene; any other case
    /// returns to WorldMap.
    /// </summary>
    public void OverNextScene()
    {
        if(Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && Singleton<GameInfo>._instence.missionInfo[1] == 0)
        {
            SceneManager.LoadScene("Boss");
        }else
        {
            SceneManager.LoadScene("WorldMap");
        }
    }

    /// <summary>
    /// Loads the scene directly, skipping the Loading scene and the UnitManager clear done in
    /// SetSceneName.
    /// </summary>
    public void DirectSceneChance(string name)
    {
        SceneManager.LoadScene(name);
    }
}
