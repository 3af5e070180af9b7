/*
 * Builds a scene with the six squad members and twenty pooled mercenaries. Each is registered in
 * UnitManager and pointed at one shared unit, and play starts once all are placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainPlayer : MonoBehaviour {
    private PlayersManager playersManager;

    public GameObject[] hpBar;
    public MercenaryPool mercenaryPool;
    public List<NewCharaterBase> squds;
    public DamageTextPool damageTextPool;
    public MapCreate mapcreate;

    [SerializeField]
    private GunLocker gunLocker;
    [SerializeField]
    private SkilleZip skilleZip;

    private Vector3 pt;

    [SerializeField]
    private NewCharaterBase player;

    void Awake()
    {
        squds = new List<NewCharaterBase>();
    }

    private void Start()
    {
        // The outer loop runs once, with a = 1, so child 1 supplies the six squad members and
        // squds[i] matches the item just added.
        for(int a= 1; a< 2; a++)
        {
            for(int i=0; i< 6; ++i)
            {
                // Each member gets its own copy of the first child of hpBar[0] as a health gauge.
                transform.GetChild(1).GetChild(i).GetComponent<NewCharaterBase>().SetGaugeImage(Instantiate(hpBar[0].transform.GetChild(0).transform, hpBar[0].transform));
                squds.Add(transform.GetChild(a).GetChild(i).GetComponent<NewCharaterBase>());
                
                squds[i].gameObject.SetActive(true);

                squds[i].SetAttackElement(gunLocker, skilleZip);
                // Stats are picked by the member's CharacterType, then scaled by SetLevel(10),
                // which gives a factor of 1.5.
                squds[i].SetData(Singleton<DataManager>._instence.unitDatas[(int)squds[i].CharacterType]);
                squds[i].SetLevel(10);
                Singleton<UnitManager>._instence.players.Add(squds[i]);
                Singleton<UnitManager>._instence.character.Add(squds[i]);
                squds[i].SetAdversary(Singleton<UnitManager>._instence.enemys);

                ((PlayerBase)squds[i]).unit = player;
               
                // These overrides come after SetLevel, so they replace its scaled HP and damage
                // with fixed values.
                squds[i].Data.maxHp = 9999999;
                squds[i].HP = 9999999;
                squds[i].Data.maxDamage = 3;
                squds[i].Data.minDamage = 1;

                // Random x between -MapSize()+1 and MapSize()-5, at a height of 2.5.
                pt.Set(Random.Range(-mapcreate.MapSize()+1, mapcreate.MapSize()-5), 2.5f, 0);


                squds[i].transform.position = pt;
            }
        }



        for (int i = 0; i < 20; i++)
        {
            pt.Set(Random.Range(-mapcreate.MapSize() + 1, mapcreate.MapSize() - 5), 2.5f, 0);
            // i % 6 cycles the mercenary type through 0 to 5 across the twenty spawns, parented
            // under child 2.
            mercenaryPool.MainCreate(i % 6, transform.GetChild(2), Singleton<UnitManager>._instence.players, pt);

            ((PlayerBase)Singleton<UnitManager>._instence.players[Singleton<UnitManager>._instence.players.Count - 1]).unit = player;

        }
        Singleton<UnitManager>._instence.PlayGame(true);

    }

}
