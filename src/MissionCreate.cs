/*
 * Builds the current battle from the chosen mission type and, during some missions, keeps feeding
 * in extra enemies. Start passes missionInfo[0] to CreateMission, which spawns leaders, members,
 * bosses and rescue targets through the CreateEnemy, CreateBoss and RescueManager references.
 * CreateMission also sets targetSize as the goal count and turns on rescueOn where reinforcements
 * are wanted. Update then spawns those enemies at the map edges on a timer. DieCheck reports
 * whether both the boss and enemy pools are cleared, and GetCityHp returns the flag set by the
 * facility mission.
 */
using UnityEngine;

public class MissionCreate : MonoBehaviour
{

    public CreateBoss createBoss;
    public CreateEnemy createEnemy;


    public RescueManager rescueManager;

    public MapCreate map;

    /// <summary>
    /// Scratch spawn point, set again before each use.
    /// </summary>
    Vector3 pt;

    public string nextSceneName;

    /// <summary>
    /// day scales reinforcement strength, and mCount selects the campaign mission entry.
    /// </summary>
    int day;
    int mCount;
    /// <summary>
    /// Map length from MapSize; spawn points are placed at fractions of it.
    /// </summary>
    float size;
    /// <summary>
    /// Goal count for the mission, set by CreateMission. What it counts depends on the mission
    /// type, such as bosses, members plus a leader, or rescue targets.
    /// </summary>
    public int targetSize;
    public Portal portal;

    float delay;
    /// <summary>
    /// Set by the boss and rescue-type missions to turn on the timed reinforcements in Update.
    /// </summary>
    bool rescueOn;

    bool getCityHp;
    // Start is called before the first frame update
    void Start()
    {
        // The death counter is zeroed before any enemy is created.
        Singleton<GameInfo>._instence.enemyDieCount = 0;
        CreateMission(Singleton<GameInfo>._instence.missionInfo[0]);
    }

    // Update is called once per frame
    void Update()
    {
        if (rescueOn)
        {
            delay += Time.deltaTime;
            // There are no spawns for the first 45 s. After each spawn, delay drops back to 30, so
            // further enemies come every 15 s.
            if (delay > 30f)
            {
                if (delay > 45f)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        // The left or right edge is picked at random.
                        pt.Set(Random.Range(transform.position.x - size * 0.95f, transform.position.x - size * 0.9f), Random.Range(transform.position.y + 10f, transform.position.y + 5f) + 0.575f, 0f);
                    }
                    else
                    {
                        pt.Set(Random.Range(transform.position.x + size * 0.95f, transform.position.x + size * 0.98f), Random.Range(transform.position.y + 10f, transform.position.y + 12f) + 0.575f, 0f);
                    }
                    // Enemy strength grows by 0.5 per day, so day 4 gives 3.
                    createEnemy.SpawnEnemy(1f + day * 0.5f, pt, true);
                    delay = 30f;
                }
            }
        }
    }

    #region 목표체크
    public bool DieCheck()
    {
        // True only when the boss pool and the enemy pool both report clear.
        if(createBoss.ClearCheck() && createEnemy.enemyPool.ClearCheck())
        {
            return true;
        }
        return false;
    }

    public bool GetCityHp()
    {
        return getCityHp;
    }
    #endregion

    #region 맵생성
    void CreateMission(int num)
    {
        // targetSize is reset first because several cases add to it rather than assign it.
        targetSize = 0;
        size = map.MapSize();
        day = Singleton<UserData>._instence.customerData.dayCount;
        mCount = Singleton<UserData>._instence.customerData.missionCount;
        switch (num)
        {
            case (int)Missions.MainStage:
                // missionData is indexed by mCount - 1, so the mission count must be at least 1.
                // The number of leaders is the length of the leaderType list.
                createEnemy.CreatreEnemyC(Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.leaderType.Length,
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.enemyLevel,
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.leaderType);
                createEnemy.CreatreEnemyM(Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.memberCount, 
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.enemyLevel);
                if (Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.bossinfo.Length != 0)
                {
                    int count = Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.bossinfo.Length;
                    for (int i = 0; i < count; i++)
                    {
                        // Entries with bossType -1 or lower are skipped; the rest pass bossType -
                        // 1 as the boss kind.
                        if (Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.bossinfo[i].bossType > -1)
                        {
                            // Bosses appear between 80% and 90% of the map length, at height 3.5.
                            pt.Set(Random.Range(size - size * 0.2f, size - size * 0.1f), 3.5f, 0f);
                            createBoss.bossPool.CreateBoss(
                            Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.bossinfo[i].bossScale,
                            pt,
                            Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.stage.bossinfo[i].bossType - 1);
                        }
                    }
                }
                // The portal goes at the far end of the map.
                pt.Set(size, 2.65f, 0f);
                portal.SetPosition(pt, true);
                break;
            case (int)Missions.MainBoss:
                rescueOn = true;
                createEnemy.CreatreEnemyC(Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.leaderType.Length,
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.enemyLevel,
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.leaderType);
                createEnemy.CreatreEnemyM(Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.memberCount, 
                    Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.enemyLevel);
                int bossCount = Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.bossinfo.Length;
                if (bossCount != 0)
                {
                    for (int i = 0; i < bossCount; i++)
                    {
                        if (Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.bossinfo[i].bossType > -1)
                        {
                            // Only bosses actually spawned count toward the goal.
                            targetSize++;
                            pt.Set(Random.Range(size - size * 0.2f, size - size * 0.1f), 3.5f, 0f);
                            createBoss.bossPool.CreateBoss(
                            Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.bossinfo[i].bossScale,
                            pt,
                            Singleton<DataManager>._instence.missionData[mCount - 1].mainMissionInfos.boss.bossinfo[i].bossType - 1);
                        }
                    }
                }
                // Mission 10 raises the goal by one beyond the bosses placed here.
                if (mCount == 10)
                {
                    targetSize++;
                }
                break;
            case (int)Missions.BigMonster:
                
                targetSize = 1;
                pt.Set(Random.Range(size - size * 0.2f, size - size * 0.1f), 3.5f, 0f);
                // One boss of the first monster type at the city's full enemyScale, plus ordinary
                // members.
                createBoss.bossPool.CreateBoss(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyScale,
                    pt,
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]);
                createEnemy.CreatreEnemyM(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount, Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel);
                break;
            case (int)Missions.Monsters:
                // One boss per enemyCount, each of the monster type at the same index, so
                // monsterTypes needs at least enemyCount entries.
                targetSize = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount;
                int scale = 0;
                int bossesLeft = targetSize;
                for (int i = 0; i < targetSize; i++)
                {
                    pt.Set(Random.Range(size - size * 0.2f, size - size * 0.1f), 3.5f, 0f);
                    // Divides the city's remaining scale among the bosses left, with a minimum of
                    // 1. The stored enemyScale is lowered for each boss, so the saved world data
                    // changes.
                    scale = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyScale / bossesLeft;
                    // With enemyScale 10 and three bosses: 10/3 gives 3 (7 left), 7/2 gives 3 (4
                    // left), and 4/1 gives 4, so the scales add up to 10.
                    if(scale < 1)
                    {
                        scale = 1;
                    }
                    createBoss.bossPool.CreateBoss(scale,
                        pt,
                        Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[i]);
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyScale -= scale;
                    bossesLeft--;
                }
                break;
            case (int)Missions.Terrorist:
                // One leader is drawn from the city's monsterTypes, and the goal counts all
                // members plus that leader.
                createEnemy.CreatreEnemyC(1, 
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel, 
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes);
                createEnemy.CreatreEnemyM(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount,
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel);
                targetSize = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount + 1;
                break;
            case (int)Missions.RestorationOfFacilities:
                // Both counts must meet the city's needs before destroyValue is set. With needC 2
                // and needM 3 it becomes 2*5 + 3*3 = 19. getCityHp is set either way.
                if(Singleton<GameInfo>._instence.cmCount >= Singleton<UserData>._instence.customerData.needC && Singleton<GameInfo>._instence.msCount >= Singleton<UserData>._instence.customerData.needM)
                {
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].destroyValue = Singleton<UserData>._instence.customerData.needC * 5 + Singleton<UserData>._instence.customerData.needM * 3;
                }
                getCityHp = true;
                break;
            case (int)Missions.RescueCommander:
                rescueOn = true;
                // Leader kinds 0 to 5 are offered to CreatreEnemyC, which is asked for three
                // leaders.
                int[] types = new int[6];
                for (int i = 0; i < 6; i++)
                {
                    types[i] = i;
                }
                createEnemy.CreatreEnemyC(3,
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel,
                    types);
                createEnemy.CreatreEnemyM(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount, 
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel);
                rescueManager.gameObject.SetActive(true);
                // The rescue squad is placed between 65% and 80% of the map, 2.5 to 5 above this
                // object plus 0.575.
                pt.Set(Random.Range(transform.position.x + size * 0.65f, transform.position.x + size * 0.8f), Random.Range(transform.position.y + 2.5f, transform.position.y + 5f) + 0.575f, 0f);
                rescueManager.CreateRescueSqud(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0], pt, 1);
                rescueManager.OnRescue();
                targetSize = 1;
                break;
            case (int)Missions.MaterialSupply:
                rescueOn = true;
                rescueManager.gameObject.SetActive(true);
                int bossScale = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyScale;
                // targetSize becomes 1 + 2 + ... + n, with n = monsterTypes[0], so n 4 gives 10.
                // bigGold is sized to match.
                for(int i =1;i<= Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]; i++)
                {
                    targetSize += i;
                }
                rescueManager.bigGold.SetSize(targetSize);

                pt.Set(Random.Range(transform.position.x + size * 0.75f, transform.position.x + size * 0.9f), Random.Range(transform.position.y + 2.5f, transform.position.y + 5f) + 0.575f, 0f);
                rescueManager.CreateRescueGoldBar(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0], pt);
                // Both bosses share this point, and its z is 1 rather than 0.
                pt.Set(Random.Range(size - size * 0.2f, size - size * 0.1f), 3.5f, 1f);
                createBoss.bossPool.CreateBoss(bossScale,
                        pt,
                        Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[1]);
                // The second boss is one scale smaller, but never below 1.
                bossScale--;
                
                if(bossScale<1)
                {
                    bossScale = 1;
                }
                createBoss.bossPool.CreateBoss(bossScale,
                        pt,
                        Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[2]);
                createEnemy.CreatreEnemyM(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount,
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel);
                break;
            case (int)Missions.RescueMercenary:

                rescueOn = true;
                int[] rTypes = new int[6];
                for (int i = 0; i < 6; i++)
                {
                    rTypes[i] = i;
                }
                // The int form of Random.Range excludes the upper bound, so this asks for one to
                // three leaders.
                createEnemy.CreatreEnemyC(Random.Range(1,4),
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel,
                    rTypes);
                createEnemy.CreatreEnemyM(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyCount,
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].enemyInfo.enemyLevel);
                RescueMercenary();
                break;
        }
    }

    void RescueMercenary()
    {
        int rescueCount = 0;
        rescueManager.gameObject.SetActive(true);

        // Every monsterTypes entry other than -1 becomes one rescue squad and one point of the
        // goal.
        int typeCount = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes.Length;

        targetSize = 0;
        for (int i = 0; i < typeCount; i++)
        {
            if(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[i] != -1)
            {
                targetSize++;
                rescueCount++;
                // Squads are spread along x by their running count. With targetCount 2, the first
                // sits at 0.4 and the second at 0.6 of the map length.
                pt.Set(size * (0.2f + (rescueCount * 0.4f / Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].targetCount)), Random.Range(transform.position.y + 2.5f, transform.position.y + 5f) + 0.575f, 0f);
                // The squad type is the entry offset by 6, and each squad gets its own random
                // level from HighLevelLeader.
                rescueManager.CreateRescueSqud(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[i] + 6, pt, HighLevelLeader());
            }
        }



        // OnRescue is called once, after all squads exist.
        rescueManager.OnRescue();
    }

    /// <summary>
    /// Returns a random level from 1 up to the highest level of the first six commanders.
    /// </summary>
    int HighLevelLeader()
    {
        int highLevel = 1;

        // Reads the first six cmData entries, so cmData must hold at least six.
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<UserData>._instence.customerData.cmData[i].cmLevel > highLevel)
            {
                highLevel = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
            }
        }

        // The int form of Random.Range excludes its upper bound, hence the + 1. When every level
        // is 1 or lower, the result is always 1.
        return Random.Range(1, highLevel + 1);
    }
    #endregion
}
