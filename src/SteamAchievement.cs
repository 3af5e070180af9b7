/*
 * Unlocks Steam achievements from one persistent object. Awake keeps the first instance across
 * scene loads and destroys any extra. If the Steam manager is not initialized, Awake disables the
 * object, so Start and the per-frame callback pump in Update don't run. Check methods read an
 * achievement's state and unlock it only when it is not yet achieved.
 */
using UnityEngine;
using Steamworks;
public class SteamAchievement : SingletonOBJ<SteamAchievement>
{
    public AppId_t appID;
    public CGameID gameID;
    private void Awake()
    {
        // A duplicate in a newly loaded scene makes the count exceed one.
        if(FindObjectsOfType<SteamAchievement>().Length == 1)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        if (!SteamManager.Initialized)
        {
            gameObject.SetActive(false);
            return;
        }  
    }

    private void Start()
    {
        appID = SteamUtils.GetAppID();
        gameID = new CGameID(SteamUtils.GetAppID());
    }

    public void UnlockSteamAchievement(string ID)
    {
        SteamUserStats.SetAchievement(ID);
        // StoreStats sends the locally set achievement to Steam.
        SteamUserStats.StoreStats();
    }

    private void Update()
    {
        SteamAPI.RunCallbacks();
    }

    public void CheckHeroAchiveMent(int questNum)
    {

    }

    public void CheckEnemyKillAchiveMent(int species,int enemyIndex)
    {

    }


    public void CheckTrainingAchiveMent(int trainingKind,int lv)
    {
        bool isUsed = false;
        switch(trainingKind)
        {
            // Kinds 1 and 4 need level 5, and kind 6 needs level 8; for example, kind 6 at level 8
            // unlocks LOP_Full_Party. Other kinds do nothing.
            case 1:
                SteamUserStats.GetAchievement("LOP_Marathon_runner", out isUsed);
                if (!isUsed && lv >= 5)
                {
                    UnlockSteamAchievement("LOP_Marathon_runner");
                }
                break;
            case 4:
                SteamUserStats.GetAchievement("LOP_Blacksmith", out isUsed);
                if (!isUsed && lv >= 5)
                {
                    UnlockSteamAchievement("LOP_Blacksmith");
                }
                break;
            case 6:
                SteamUserStats.GetAchievement("LOP_Full_Party", out isUsed);
                if (!isUsed && lv >= 8)
                {
                    UnlockSteamAchievement("LOP_Full_Party");
                }
                break;
        }
    }


    public void CheckAchievement(string name)
    {
        bool isUsed = false;
        SteamUserStats.GetAchievement(name, out isUsed);
        if (!isUsed)
        {
            UnlockSteamAchievement(name);
        }
    }

}
