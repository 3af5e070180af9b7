/*
 * Sets up and tracks the player side of a battle: the squad leaders, the hired mercenaries, and
 * units recruited from rescues. Start reads the pre-battle choices from GameInfo and UserData,
 * activates up to two leaders, and spawns each living hired mercenary with a life icon. lifeZip
 * and lifeSlot are filled in the same order, so MercenaryDeath can map a spawn number back to its
 * hire slot. CreateMercenary adds rescued units during play. PlayersVictory and MercenaryDelete
 * write results back to the saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayersManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to this same component and passed to the mercenary pool, so spawned units can
    /// report back, for example through MercenaryDeath.
    /// </summary>
    private PlayersManager playersManager;
    public GameObject[] hpBar;

    public Transform uiSelect;

    public MercenaryPool mercenaryPool;

    public GameUI uis;
    public CameraMove _camera;

    /// <summary>
    /// Leaders that took part and were alive at start, in the order they were added in Start.
    /// PlayersVictory and pCInput use this list.
    /// </summary>
    public List<NewCharaterBase> squds;

    private NewCharaterBase resCuesqudLeaders;
    /// <summary>
    /// Level of each rescued mercenary, one entry per rescue, in order of rescue.
    /// </summary>
    public List<int> resCueMemberLevel;

    /// <summary>
    /// Every chosen mercenary's data, dead or alive, plus a fresh MercenaryData for each rescued
    /// mercenary.
    /// </summary>
    public List<MercenaryData> member;

    public DamageTextPool damageTextPool;

    public InGameLife unitLifeObj;
    public Transform unitLife;
    public Sprite[] unitLifeImage;
    /// <summary>
    /// Life icons in spawn order; lifeZip[i] and lifeSlot[i] describe the same spawned mercenary.
    /// </summary>
    List<InGameLife> lifeZip;
    List<int> lifeSlot;

    /// <summary>
    /// Counts mercenaries chosen already dead at start plus those that die in battle.
    /// </summary>
    private int dieMemberCount = 0;

    public PCInput pCInput;

    [SerializeField] private GunLocker gunLocker;
    [SerializeField] private SkilleZip skilleZip;

    private void Awake()
    {
        squds = new List<NewCharaterBase>();

        member = new List<MercenaryData>();

        resCueMemberLevel = new List<int>();

        playersManager = GetComponent<PlayersManager>();

        lifeZip = new List<InGameLife>();
        lifeSlot = new List<int>();
    }
    void Start()
    {
        // Children 0 and 1 of this object are the two leader groups, each holding six characters.
        // Every character gets the gauge from its group's hpBar, whether or not it is used.
        for (int a = 0; a < 2; a++)
        {
            for (int num = 0; num < 6; num++)
            {
                transform.GetChild(a).GetChild(num).GetComponent<NewCharaterBase>().SetGaugeImage(hpBar[a].transform.GetChild(0).transform);
            }

            // -1 in attendLeader means no leader was picked for group a. A picked leader is marked
            // used even when it is dead.
            if (Singleton<GameInfo>._instence.attendLeader[a] != -1)
            {
                Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].use = true;
                if (!Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].die)
                {
                    squds.Add(transform.GetChild(a).GetChild(Singleton<GameInfo>._instence.attendLeader[a]).GetComponent<NewCharaterBase>());
                    squds[a].gameObject.SetActive(true);
                    squds[a].SetAttackElement(gunLocker, skilleZip);
                    squds[a].SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)squds[a].CharacterType]);
                    squds[a].SetLevel(Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].cmLevel);
                    Singleton<UnitManager>._instence.players.Add(squds[a]);
                    Singleton<UnitManager>._instence.character.Add(squds[a]);

                    squds[a].SetAdversary(Singleton<UnitManager>._instence.enemys);
                    squds[a].myName = Singleton<LanguageManager>._instence.GetLeaderNames(Singleton<GameInfo>._instence.attendLeader[a]);
                    // Example: a worldSize of 2000 gives a mapSize of 10.
                    squds[a].mapSize = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].worldSize * 0.005f;
                    Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].attendLeaders[a] = Singleton<GameInfo>._instence.attendLeader[a];
                }
            }
        }
        // Six hire slots. A type of 0 or more means a mercenary was chosen there.
        for (int num = 0; num < 6; num++)
        {
            if (Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].type >= 0)
            {
                member.Add(Singleton<UserData>._instence.customerData.msData[Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].num]);
                // Only a living mercenary gets a life icon and a body. A dead one is counted in
                // dieMemberCount straight away.
                if (Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].life)
                {
                    InGameLife life = Instantiate(unitLifeObj, unitLife);
                    life.SetImage(unitLifeImage[Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].type]);
                    lifeZip.Add(life);
                    // Stores the hire slot so the spawn number used by MercenaryDeath can find it
                    // again. Spawned mercenaries go under child 2.
                    lifeSlot.Add(num);
                    mercenaryPool.Mercenary_Create(Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].type, transform.GetChild(2), Singleton<UnitManager>._instence.players, Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].num, playersManager, life.GetMyImgae());
                    Singleton<UserData>._instence.customerData.msData[Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].num].use = true;
                }
                else
                {
                    dieMemberCount++;
                }
            }
        }

        _camera.enabled = true;
        uis.enabled = true;
        uiSelect.GetChild(Singleton<UserData>._instence.saveData.currentUI).gameObject.SetActive(true);

        // Keyboard input controls the first leader in squds.
        pCInput.SetPlayer(squds[0].GetComponent<Player>());
    }

    /// <summary>
    /// A type above 5 means a rescued mercenary of kind type - 6. For example, 8 spawns kind 2 at
    /// pt with _level. Types 0–5 pick the leader with that index from group 1.
    /// </summary>
    public void CreateMercenary(int type, Vector3 pt, int _level)
    {
        if (type > 5)
        {
            MercenaryData md = new MercenaryData();
            md.msLevel = _level;
            md.msCount = type - 6;
            member.Add(md);

            // This call builds the body. The MercenaryData added just above only records level and
            // kind in member.
            mercenaryPool.RescueMercenary_Create(type - 6, transform.GetChild(2), Singleton<UnitManager>._instence.players, pt, _level, playersManager);

            resCueMemberLevel.Add(_level);
        }
        else if (type < 6)
        {
            resCuesqudLeaders = transform.GetChild(1).GetChild(type).GetComponent<NewCharaterBase>();
            // Each rescued leader gets its own copy of group 1's gauge template, parented under
            // hpBar[1].
            resCuesqudLeaders.SetGaugeImage(Instantiate(hpBar[1].transform.GetChild(0).transform, hpBar[1].transform));
            resCuesqudLeaders.transform.position = pt;
            resCuesqudLeaders.gameObject.SetActive(true);
            resCuesqudLeaders.SetAttackElement(gunLocker, skilleZip);
            resCuesqudLeaders.SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)resCuesqudLeaders.CharacterType]);
            // The level comes from the saved leader data, not from _level.
            resCuesqudLeaders.SetLevel(Singleton<UserData>._instence.customerData.cmData[type].cmLevel);
            Singleton<UnitManager>._instence.players.Add(resCuesqudLeaders);
            Singleton<UnitManager>._instence.character.Add(resCuesqudLeaders);

            resCuesqudLeaders.SetAdversary(Singleton<UnitManager>._instence.enemys);
            resCuesqudLeaders.playGame = true;
            Singleton<UnitManager>._instence.rescueMember.Add(resCuesqudLeaders);
        }
    }

    /// <summary>
    /// num is the spawn number, which indexes lifeZip; lifeSlot gives the hire slot it came from.
    /// </summary>
    public void MercenaryDeath(int num)
    {
        // A num past the end of lifeZip is ignored.
        if (num < lifeZip.Count)
        {
            int slot = lifeSlot[num];
            // The dead icon for a kind is six entries after its living icon in unitLifeImage.
            lifeZip[num].SetImage(unitLifeImage[Singleton<GameInfo>._instence.mercenaryChoiceinfo[slot].type + 6]);
            // Once life is false, PlayersVictory no longer levels this slot.
            Singleton<GameInfo>._instence.mercenaryChoiceinfo[slot].life = false;

            // member holds the same MercenaryData objects as msData, so this marks it there too.
            Singleton<UserData>._instence.customerData.msData[Singleton<GameInfo>._instence.mercenaryChoiceinfo[slot].num].die = true;

            dieMemberCount++;
        }
    }

    public int GetDieMemberCount()
    {
        return dieMemberCount;
    }

    /// <summary>
    /// Drops every mercenary marked dead from the saved list, then saves. The loop runs backward so
    /// RemoveAt does not shift entries that are still to be checked.
    /// </summary>
    public void MercenaryDelete()
    {
        for (int num = Singleton<UserData>._instence.customerData.msData.Count - 1; num >= 0; num--)
        {
            if (Singleton<UserData>._instence.customerData.msData[num].die)
            {
                Singleton<UserData>._instence.customerData.msData.RemoveAt(num);
            }
        }

        Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);
    }

    /// <summary>
    /// Adds l_value levels to each leader still tracked in squds and to each hired mercenary still
    /// alive. It also saves leader HP and marks leaders dead if their object is inactive.
    /// </summary>
    public void PlayersVictory(int l_value)
    {
        for (int a = 0; a < 2; a++)
        {
            if (Singleton<GameInfo>._instence.attendLeader[a] != -1)
            {
                if (squds[a] != null)
                {
                    Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].cmLevel += l_value;
                    // Integer division: a level of 9 gives 1 + 9/4 = 3.
                    Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].possessCount = 1 + (Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].cmLevel / 4);
                    Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].currentHp = squds[a].HP;

                    if (!squds[a].gameObject.activeSelf)
                    {
                        Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[a]].die = true;
                    }
                }
            }
        }

        // Achievement 4 tracks the highest level among the six leaders. Its condition is only ever
        // raised and is saved each victory until achieved.
        if (!Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].achieve)
        {
            int maxLevel = -1;
            for (int i = 0; i < 6; i++)
            {
                if (Singleton<UserData>._instence.customerData.cmData[i].cmLevel > maxLevel || maxLevel == -1)
                {
                    maxLevel = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
                }
            }

            if (Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].condition < maxLevel)
            {
                Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].condition = maxLevel;
            }

            Singleton<AchieveMentManager>._instence.SaveAchieveMent();
        }

        for (int num = 0; num < 6; num++)
        {
            // Slots whose mercenary died in battle had life cleared in MercenaryDeath, so only
            // survivors gain l_value.
            if (Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].life)
            {
                Singleton<UserData>._instence.customerData.msData[Singleton<GameInfo>._instence.mercenaryChoiceinfo[num].num].msLevel += l_value;
            }
        }
    }
}
