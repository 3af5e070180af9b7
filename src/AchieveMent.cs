/*
 * Pushes achievement progress that the game tracks locally to Steam. Awake keeps one instance
 * alive across scenes and deactivates the object when Steam is not initialized. Start runs every
 * check, so progress that already met its threshold in saved data is unlocked at launch. Each
 * check reads a condition counter at a fixed index of AchieveMentManager's achieveMentDatas and
 * compares it with a threshold. If Steam reports the achievement still locked, the check unlocks
 * it, sets the local achieve flag and saves the whole array. Update pumps Steam callbacks every
 * frame.
 */
using UnityEngine;
using Steamworks;

public class AchieveMent : SingletonOBJ<AchieveMent>
{
    public AppId_t appID;
    public CGameID gameID;

    void Awake()
    {
        // Only the first instance survives scene loads; any later copy found alongside it is
        // destroyed.
        if (FindObjectsOfType<AchieveMent>().Length == 1)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Deactivating the object here keeps Start and Update from running, so no Steam call is
        // made while SteamManager is not initialized.
        if (!SteamManager.Initialized)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

    void Start()
    {
        // Both fields come from the same app ID that Steam reports for the running game.
        appID = SteamUtils.GetAppID();
        gameID = new CGameID(SteamUtils.GetAppID());
        // Checking at startup catches counters that reached their threshold in an earlier session
        // but were never unlocked on Steam.
        CheckAchieveMent();
    }

    public void UnlockSteamAchievement(string ID)
    {
        // SetAchievement only changes Steam's local copy of the stats; StoreStats uploads that
        // change to the server.
        SteamUserStats.SetAchievement(ID);
        SteamUserStats.StoreStats();
    }

    void Update()
    {
        // Steamworks.NET callbacks, such as the results of StoreStats, are delivered only while
        // RunCallbacks is pumped.
        SteamAPI.RunCallbacks();
    }

    /// <summary>
    /// 현재 스팀상황 업적 점검 불러오기
    /// </summary>
    public void CheckAchieveMent()
    {
        #region G
        //업적 "자율화" 점검
        CheckAchieveMentPartner();

        //업적 "밀어내기" 점검
        CheckAchieveMentSquad();

        //업적 "장교" 점검
        CheckAchieveMentRookie();

        //업적 "패배자" 점검
        CheckAchieveMentDefeeat();

        //업적 "전사자" 점검
        CheckAchieveMentVictim();

        //업적 "튜토리얼" 점검
        CheckAchieveMentTutorial();
        #endregion

        #region MO2
        //업적 "펀치력" 점검
        CheckAchieveMentKillBoss();

        //업적 "분쇄" 점검
        CheckAchieveMentKillBoss2();

        //업적 "착암" 점검
        CheckAchieveMentKillBoss3();

        //업적 "정밀공사" 점검
        CheckAchieveMentKillBoss4();

        //업적 특수공사 점검
        CheckAchieveMentKillBoss5();
        #endregion
    }

    /// <summary>
    /// num is the same index the check method reads in achieveMentDatas, e.g. 5 runs the check on
    /// entry 5. GetKillBoss calls this with 5 to 9. Values without a case, such as 0, 3 or 12, do
    /// nothing.
    /// </summary>
    public void CheckAchieveMent(int num)
    {
        switch (num)
        {
            //업적 "자율화" 점검
            case 1:
                CheckAchieveMentPartner();
                break;

            //업적 "밀어내기" 점검
            case 2:
                CheckAchieveMentSquad();
                break;

            case 10:
                CheckAchieveMentDefeeat();
                break;

            case 11:
                CheckAchieveMentVictim();
                break;

            //업적 "장교" 점검
            case 4:
                CheckAchieveMentRookie();
                break;

            case 13:
                CheckAchieveMentTutorial();
                break;

            #region MO2
            case 5:
                CheckAchieveMentKillBoss();
                break;

            case 6:
                CheckAchieveMentKillBoss2();
                break;

            case 7:
                CheckAchieveMentKillBoss3();
                break;

            case 8:
                CheckAchieveMentKillBoss4();
                break;

            case 9:
                CheckAchieveMentKillBoss5();
                break;
            #endregion
        }
    }

    /// <summary>
    /// 업적1: "자율화" 조건 점검 1회
    /// </summary>
    public void CheckAchieveMentPartner()
    {
        // Entry 1 needs a counter of at least 1. A counter of 0 skips the check, and any value of
        // 1 or more asks Steam for the current state.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[1].condition >= 1)
        {
            bool unlocked;
            // Steam's unlocked flag is the guard, so once unlocked, later calls neither unlock
            // again nor resave. The local achieve flag is set only on this fresh-unlock path.
            SteamUserStats.GetAchievement("CI_COMMANDER_1", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_COMMANDER_1");
                // GetKillBoss reads this flag to stop increasing counters for achievements that
                // are already earned.
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[1].achieve = true;
                // SaveAchieveMent re-encodes and writes the whole array, not just this entry.
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적2: "밀어내기" 조건 점검 6
    /// </summary>
    public void CheckAchieveMentSquad()
    {
        // Entry 2 needs 6: a counter of 5 does nothing, and 6 or more unlocks.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[2].condition >= 6)
        {
            bool unlocked;
            SteamUserStats.GetAchievement("CI_COMMANDER_2", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_COMMANDER_2");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[2].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적4: "장교" 조건 점검 10
    /// </summary>
    public void CheckAchieveMentRookie()
    {
        // Entry 4 needs 10.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[4].condition >= 10)
        {
            bool unlocked;
            SteamUserStats.GetAchievement("CI_LEVEL", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_LEVEL");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[4].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적10: "패배" 조건 점검 6회
    /// </summary>
    public void CheckAchieveMentDefeeat()
    {
        // Entry 10 needs 6.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[10].condition >= 6)
        {
            bool unlocked;
            SteamUserStats.GetAchievement("CI_LOSE", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_LOSE");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[10].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적11: "전사자" 조건 점검 1회
    /// </summary>
    public void CheckAchieveMentVictim()
    {
        // Entry 11 needs only 1.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[11].condition >= 1)
        {
            bool unlocked;
            SteamUserStats.GetAchievement("CI_KIA", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_KIA");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[11].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적13: "튜토리얼" 조건 점검 1
    /// </summary>
    public void CheckAchieveMentTutorial()
    {
        // Entry 13 needs only 1.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[13].condition >= 1)
        {
            bool unlocked;
            SteamUserStats.GetAchievement("CI_TUTORIAL", out unlocked);
            if (!unlocked)
            {
                UnlockSteamAchievement("CI_TUTORIAL");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[13].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적: "펀치력"
    /// </summary>
    private void CheckAchieveMentKillBoss()
    {
        // GetKillBoss increments entry 5 on every boss kill, so the first counted kill meets this
        // threshold of 1.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[5].condition >= 1)
        {
            bool State;
            SteamUserStats.GetAchievement("CI_KILL_1", out State);
            if (!State)
            {
                UnlockSteamAchievement("CI_KILL_1");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[5].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적: "분쇄"
    /// </summary>
    private void CheckAchieveMentKillBoss2()
    {
        // Entry 6 is also incremented on every kill, so the tenth kill reaches this threshold of
        // 10.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[6].condition >= 10)
        {
            bool State;
            SteamUserStats.GetAchievement("CI_KILL_2", out State);
            if (!State)
            {
                UnlockSteamAchievement("CI_KILL_2");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[6].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적: "착암"
    /// </summary>
    private void CheckAchieveMentKillBoss3()
    {
        // Entry 7 grows only for kills with scale 3, so one such kill unlocks it.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[7].condition >= 1)
        {
            bool State;
            SteamUserStats.GetAchievement("CI_KILL_3", out State);
            if (!State)
            {
                UnlockSteamAchievement("CI_KILL_3");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[7].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적: "정밀공사"
    /// </summary>
    private void CheckAchieveMentKillBoss4()
    {
        // Entry 8 grows only for kills with scale 4.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[8].condition >= 1)
        {
            bool State;
            SteamUserStats.GetAchievement("CI_KILL_4", out State);
            if (!State)
            {
                UnlockSteamAchievement("CI_KILL_4");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[8].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }

    /// <summary>
    /// 업적: "특수공사"
    /// </summary>
    private void CheckAchieveMentKillBoss5()
    {
        // Entry 9 grows only for kills with scale 5.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[9].condition >= 1)
        {
            bool State;
            SteamUserStats.GetAchievement("CI_KILL_5", out State);
            if (!State)
            {
                UnlockSteamAchievement("CI_KILL_5");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[9].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }
}
