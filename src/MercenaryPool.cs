/*
 * Spawns mercenary units from prefabs and wires each one into the shared unit lists, its squad
 * manager and the HP canvas. It also records every unit it creates in a private list.
 * Mercenary_Create builds a saved mercenary and RescueMercenary_Create one found in the field.
 * MainCreate builds a unit with fixed stats. Mercenary_Create and MainCreate share the createPt
 * offset, and all three advance the nextNumber counter. Push_Mercenary adds a unit to the record,
 * and Pop_Mercenary and MercenaryOBJ read it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MercenaryPool : MonoBehaviour
{
    public Transform hpCanvas;

    /// <summary>
    /// Every unit the pool has created, in creation order. Awake fills it, and each create method
    /// also makes it if it is still null.
    /// </summary>
    List<Mercenary> mercenary_case;

    public Mercenary[] obj_mercenary;

    public Transform mercenarys;

    public GunLocker gunLocker;

    public SkilleZip skilleZip;
    public Transform barImage;
    public DamageTextPool damageTextPool;
    /// <summary>
    /// Index handed to SetManager. It rises by one for each unit made by any of the three create
    /// methods, and only Awake sets it back to zero.
    /// </summary>
    int nextNumber;

    private void Awake()
    {
        mercenary_case = new List<Mercenary>();
        nextNumber = 0;
    }

    public SafeLife safeLife;

    /// <summary>
    /// Offset added to spawn positions by Mercenary_Create and MainCreate. Each call moves it 0.03
    /// left, so the third unit lands 0.06 left of its prefab position and successive units are
    /// staggered.
    /// </summary>
    Vector3 createPt;

    public void Mercenary_Create(int type, Transform parent, List<UnitBase> players, int num, PlayersManager playersManager, Image _ingameHpbar)
    {
        if (mercenary_case == null)
        {
            mercenary_case = new List<Mercenary>();
        }
        Mercenary m = Instantiate<Mercenary>(obj_mercenary[type], parent);
        m.transform.position += createPt;
        m.SetAttackElement(gunLocker, skilleZip);
        m.SetGaugeImage(Instantiate<Transform>(barImage, hpCanvas));
        m.safeLife = safeLife;
        players.Add(m);
        Singleton<UnitManager>._instence.character.Add(m);
        m.SetManager(playersManager, nextNumber);
        nextNumber++;
        playersManager.squds.Add(m);

        // Push_Mercenary deactivates the unit while recording it, and the activation further down
        // turns it back on.
        Push_Mercenary(m);
        m.SetAdversary(Singleton<UnitManager>._instence.enemys);
        m.gameObject.SetActive(true);
        m.SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)m.CharacterType]);
        // num selects this mercenary's saved entry in msData, which supplies both its level and
        // the inputs for its name.
        m.SetLevel(Singleton<UserData>._instence.customerData.msData[num].msLevel);
        m.SetIngameHp(_ingameHpbar);
        m.myName = Singleton<LanguageManager>._instence.GetNames(Singleton<UserData>._instence.customerData.msData[num].msCount % 2, Singleton<UserData>._instence.customerData.msData[num].nameNumber);

        createPt.x -= 0.03f;
    }

    public void RescueMercenary_Create(int type, Transform parent, List<UnitBase> players, Vector3 pt,int level, PlayersManager playersManager)
    {
        if (mercenary_case == null)
        {
            mercenary_case = new List<Mercenary>();
        }
        Mercenary m = Instantiate<Mercenary>(obj_mercenary[type], parent);
        Singleton<UnitManager>._instence.rescueMember.Add(m);
        m.SetAttackElement(gunLocker, skilleZip);
        m.safeLife = safeLife;
        m.SetGaugeImage(Instantiate<Transform>(barImage, hpCanvas));
        players.Add(m);
        Singleton<UnitManager>._instence.character.Add(m);
        m.SetManager(playersManager, nextNumber);
        nextNumber++;

        Push_Mercenary(m);
        m.SetAdversary(Singleton<UnitManager>._instence.enemys);
        m.gameObject.SetActive(true);
        // The unit is placed at pt as given, without the createPt offset, and createPt is left
        // unchanged.
        m.transform.position = pt;
        m.SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)m.CharacterType]);
        m.SetLevel(level);
        m.playGame = true;
    }

    public void Push_Mercenary(Mercenary _obj)
    {
        _obj.gameObject.SetActive(false);
        mercenary_case.Add(_obj);
    }

    //게임오브젝트 풀링에있는 방식으로
    public Mercenary Pop_Mercenary()
    {
        // Returns the first recorded unit that is inactive in the hierarchy, or null when every
        // recorded unit is active or none exist.
        for (int i = 0; i < mercenary_case.Count; i++)
        {
            if (mercenary_case[i].gameObject.activeInHierarchy == false)
            {
                return mercenary_case[i];
            }
        }
        return null;
    }

    public List<Mercenary> MercenaryOBJ()
    {
        return mercenary_case;
    }
    
    /// <summary>
    /// Creates a soldier with near-endless health and 1 to 3 damage; it gets no manager, safeLife
    /// or level, though it still uses up an index from nextNumber.
    /// </summary>
    public void MainCreate(int type, Transform parent, List<UnitBase> players, Vector3 pt)
    {
        if (mercenary_case == null)
        {
            mercenary_case = new List<Mercenary>();
        }
        Mercenary m = Instantiate<Mercenary>(obj_mercenary[type], parent);
        m.transform.position += createPt + pt;
        m.SetAttackElement(gunLocker, skilleZip);
        m.SetGaugeImage(Instantiate<Transform>(barImage, hpCanvas));
        players.Add(m);
        Singleton<UnitManager>._instence.character.Add(m);
        nextNumber++;

        Push_Mercenary(m);
        m.SetAdversary(Singleton<UnitManager>._instence.enemys);
        m.SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)m.CharacterType]);

        m.gameObject.SetActive(true);
        m.Data.maxHp = 9999999f;
        m.HP = 9999999f;
        m.Data.maxDamage = 3f;
        m.Data.minDamage = 1f;

        createPt.x -= 0.03f;
    }
}
