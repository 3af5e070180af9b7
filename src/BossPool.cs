/*
 * Pools boss objects together with their hp bars and puts a pooled boss into play. Each boss is
 * created inactive under this object and paired with a new hp bar parented to bossHpCanvas.
 * Pop_Boss reuses the first inactive boss whose bossName matches, and Create instantiates a new
 * one only when none is free. CreateBoss and CreateMiniBoss then register the boss with
 * UnitManager, move it under bossZip and load its settings from DataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossPool : MonoBehaviour
{
    public BossBulletPool bulletPool;
    List<BossBase> boss_case;
    public Transform bossHpCanvas;
    public Image bossHp;
    List<Image> bossHp_case;
    public BossBase[] obj_boss;
    public Transform bossZip;
    public int bullet_size;
    BossPool bossPool;
    Vector3 sc;
    public MissionCreate missionCreate;
    public DamageTextPool damageTextPool;
    public ShowBossHp showBoss;
    public Image showHp;
    private void Awake()
    {
        boss_case = new List<BossBase>();
        bossHp_case = new List<Image>();
        bossPool = GetComponent<BossPool>();
        sc.Set(0.5f, 0.2f, 0f);
    }
    public void Boss_AllCreate(int num)
    {
        // Pre-creates bullet_size bosses of prefab num, each with its own hp bar.
        for (int a = 0; a < bullet_size; a++)
        {
            BossBase obj = Instantiate(obj_boss[num]);
            Push_Boss(obj);

            Image hpBar = Instantiate(bossHp);
            Push_BossHp(hpBar);
            obj.SetHp(hpBar,sc);
        }
    }

    public void Boss_Create(int num)
    {
        BossBase obj = Instantiate(obj_boss[num]);
        Push_Boss(obj);

        Image hpBar = Instantiate(bossHp);
        Push_BossHp(hpBar);
        obj.SetHp(hpBar, sc);
    }

    /// <summary>
    /// bossCount gives every pooled boss a distinct index for ShowBossHp, counted in creation order.
    /// </summary>
    public void Push_Boss(BossBase _obj)
    {
        _obj.SetShowBoss(showBoss,bossCount,showHp);
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        boss_case.Add(_obj);
        bossCount++;
    }
    public void Push_BossHp(Image _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(bossHpCanvas);
        bossHp_case.Add(_obj);
    }
    public BossBase Pop_Boss(int bossName)
    {
        // Linear scan. Bosses stay in the list while active and are skipped until they are
        // inactive again.
        for (int a = 0; a < boss_case.Count; a++)
        {
            if (!boss_case[a].gameObject.activeInHierarchy && (int)(boss_case[a].bossName)== bossName)
            {
                return boss_case[a];
            }
        }
        return null;
    }
    public BossBase Create(int num)
    {
        // Pop_Boss matches on bossName while the fallback instantiates obj_boss[num]. The prefab
        // order must therefore match the BossName values, or a newly made boss will not be found
        // again on later calls.
        BossBase obj = Pop_Boss(num);
        if (obj == null)
        {
            obj = Instantiate(obj_boss[num]);
            Push_Boss(obj);

            Image hpBar = Instantiate(bossHp);
            Push_BossHp(hpBar);
            obj.SetHp(hpBar, sc);
        }
        return obj;
    }

    int dieCount;
    int bossCount;
    public void CreateBoss(int myScale, Vector3 pt,int bossName)
    {
        BossBase obj = Create(bossName);
        if (obj == null) { return; }
        Singleton<UnitManager>._instence.enemys.Add(obj);
        Singleton<UnitManager>._instence.boss.Add(obj);
        obj.adversary = Singleton<UnitManager>._instence.players;

        obj.transform.SetParent(bossZip);
        obj.SetMyInfo(myScale,pt,bossPool,bulletPool);
        // Settings come from bossDatas at the same index and are applied after SetMyInfo has set
        // scale and position.
        obj.SetData<BossData2>(Singleton<DataManager>._instence.bossDatas[bossName]);
        // Holds only the latest boss made by CreateBoss; mini bosses leave it unchanged.
        typeNum=(int)(obj.bossType);
    }
    int typeNum;
    public int GetBossType()
    {
        return typeNum;
    }
    public void CreateMiniBoss(int myScale, Vector3 pt, int bossName)
    {
        BossBase obj = Create(bossName);
        if (obj == null) { return; }
        Singleton<UnitManager>._instence.enemys.Add(obj);
        Singleton<UnitManager>._instence.boss.Add(obj);
        obj.adversary = Singleton<UnitManager>._instence.players;

        obj.transform.SetParent(bossZip);
        // Mini bosses use the requested scale minus two, so 4 becomes 2.
        obj.SetMyInfo(myScale-2, pt, bossPool, bulletPool);
        obj.SetData<BossData2>(Singleton<DataManager>._instence.bossDatas[bossName]);
        obj.AppearMini();
        // Each mini boss adds one to the mission target count. playGame is set here, which
        // CreateBoss does not do.
        missionCreate.targetSize++;
        obj.playGame = true;
    }

}
