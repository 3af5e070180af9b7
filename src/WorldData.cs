/*
 * Serializable data shapes for worlds, missions, enemies and player progress, with arrays and
 * lists created at fixed sizes when constructed in code.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldData
{
    public int worldSize;
    public int worldNumber;
    public int cityHp;

    public int missionNumber;
    public int misstionCircumstances;
    public int targetCount;

    /// <summary>
    /// Two values held side by side.
    /// </summary>
    public int[] worldDis = new int[2];
    /// <summary>
    /// Five entries.
    /// </summary>
    public int[] buildingProbability = new int[5];

    /// <summary>
    /// Sizes eight and six are set at construction only.
    /// </summary>
    public int[] monsterTypes = new int[8];
    public int[] attendLeaders = new int[6];

    public int destroyValue;
    public int randWolrdPosition;

    /// <summary>
    /// Created inline so a new WorldData always has an EnemyInfo to fill.
    /// </summary>
    public EnemyInfo enemyInfo = new EnemyInfo();

}

[System.Serializable]
public class EnemyInfo
{
    public int enemyLevel;
    public int enemyCount;
    public int enemyScale;
}


[System.Serializable]
public class CustomerData
{
    public int missionCount;
    public int failCount;
    public int dayCount;

    public int gold;

    public int needM;
    public int needC;

    public bool renewal;

    /// <summary>
    /// Six slots, the same count as GameInfo.commdersName; in plain C# construction these class
    /// elements start null until assigned.
    /// </summary>
    public CommaderData[] cmData = new CommaderData[6];
    /// <summary>
    /// Both lists start empty rather than null, so Add can be called without a check.
    /// </summary>
    public List<MercenaryData> msData = new List<MercenaryData>();
    public int[] missionCoolTime = new int[2];
    /// <summary>
    /// Ten slots whose elements are null until assigned.
    /// </summary>
    public ShopData[] shopData = new ShopData[10];
    public List<int> unlockEnemy = new List<int>();
    public List<int> unlockBoss = new List<int>();



}

[System.Serializable]
public class CommaderData
{
    public int cmCount;
    public int cmLevel;
    public int possessCount;
    public bool use;

    public float currentHp;
    public bool die;
}

[System.Serializable]
public class MercenaryData
{
    public int nameNumber;
    public int msCount;
    public int msLevel;
    public bool use;
    public bool die;
    public float currentHp;
}




[System.Serializable]
public class MainMissionData
{
    public MainMissionInfo mainMissionInfos;
}


[System.Serializable]
public class MainMissionBoss
{
    public int bossType;
    public int bossScale;

}

[System.Serializable]
public class MainMissionContents
{
    public int memberCount;
    public int enemyLevel;
    /// <summary>
    /// Three boss entries, null until assigned, alongside three leader types.
    /// </summary>
    public MainMissionBoss[] bossinfo = new MainMissionBoss[3];
    public int[] leaderType = new int[3];
}

[System.Serializable]
public class MainMissionInfo {
    /// <summary>
    /// Normal stages and boss stages use the same contents shape.
    /// </summary>
    public MainMissionContents stage;
    public MainMissionContents boss;
    public int worldNumber;
}
