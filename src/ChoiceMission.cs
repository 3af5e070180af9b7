/*
 * Runs the world-map screen where the player picks a city mission for the current day, and
 * generates those missions into the saved UserData world records. Awake writes the save-slot
 * summary and resets per-day commander flags. Start builds the boss weight table, generates day
 * one on a fresh save, fires story talk events and draws the cities through SetMission. Generators
 * take city indices out of the shared randWorld pool, so a city chosen by one generator is not
 * chosen again that day. Advancing goes NextDay, then ResetCustomer (settles unplayed attacks,
 * wipes every city, refills the pool), then FadeNextDay, then NextSetMission, which regenerates,
 * redraws and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Fields such as orderNum, myDay, myGold, missionName and unitZip, and helpers such as
/// MissionName, MissionKind, DestroyedCity and ShowOff, come from MissionInfo; orderNum is the
/// index of the city last picked on the map.
/// </summary>
public class ChoiceMission : MissionInfo
{
    public Transform myLeaders;
    /// <summary>
    /// One marker per city, taken from the first eight children of the map in Awake, so
    /// missionObjs[i] always draws worldDatas[i].
    /// </summary>
    MissionObj[] missionObjs;
    GameObject maps;
    /// <summary>
    /// Mission detail panel: opened by NextButton and closed by CancleButton(0).
    /// </summary>
    UiAni mission;
    public Shop shop;
    public GameObject Corps;
    public GameObject ownSqudLeader;
    public GameObject ownSqudMember;
    /// <summary>
    /// Two sprites per tab: index 2*tab is the off look and 2*tab+1 the on look, as OwnSqud reads
    /// them.
    /// </summary>
    public Sprite[] corpsTap;
    List<int> bosstype;
    public Image storeButton;
    public Image ownSqudLeaderButton;
    public Image ownSqudMemberButton;
    /// <summary>
    /// One entry per unlocked boss: x is its weight from BossTypeValue, y its boss id. RandBoss
    /// reads it, and a length of zero switches off BigMonster and MaterialSupply generation.
    /// </summary>
    Vector2[] bossTypeProbability;
    /// <summary>
    /// Local copy of dayCount; FadeNextDay compares the two so the day change is shown once per
    /// increment.
    /// </summary>
    int day;
    /// <summary>
    /// Cities still free for a mission today. ResetCustomer (or Start on a fresh save) fills it
    /// with 0..7 in order, each generator removes the city it uses, and SetRandMission clears what
    /// is left.
    /// </summary>
    List<int> randWorld;
    /// <summary>
    /// Indices of unhired commanders (cmCount == -1), the candidates a RescueCommander mission can
    /// target.
    /// </summary>
    List<int> comArr;
    public Sprite[] missionKind;
    public Sprite[] missionCheck;
    public FadeUI fadeDay;
    /// <summary>
    /// Count of hired commanders, set in SetInjuryMission and used by SetAssistantMission to space
    /// out rescue missions.
    /// </summary>
    int cCount;
    public GameObject notification;
    public CityBoomEffect[] cityBoom;
    public GameObject nextDayMassage;
    public Sprite[] leaderHeads;
    public Image head;
    public TalkEvent2 talkEvent2;
    public GameObject autoTutorial;
    /// <summary>
    /// Tab now shown, so OwnSqudButton can switch it off before showing the new one.
    /// </summary>
    int previousTapNum = 0;
    /// <summary>
    /// City holding the main stage; SetMission keeps it current and SetEvent reads it.
    /// </summary>
    int mainMissionWorld = 0;
    /// <summary>
    /// True when a talk event has been queued with FadeNextDay as its callback; NextDay then leaves
    /// the fade to that callback instead of running it at once.
    /// </summary>
    bool effectToChat;
    /// <summary>
    /// Delay handed to the day fade: 1 second normally, 2.5 when ResetCustomer settled an attack so
    /// the city explosion can play first.
    /// </summary>
    float waitTime;
    public GameObject review;
    public GameObject thanksReview;

    void Awake()
    {
        // Relies on child order: child 0 is the map and child 1 of child 6 is the mission panel.
        maps = transform.GetChild(0).gameObject;
        mission = transform.GetChild(6).GetChild(1).GetComponent<UiAni>();
        missionObjs = new MissionObj[8];
        // Sized to the unlocked boss count now; Start fills the entries.
        bossTypeProbability = new Vector2[UserData._instence.customerData.unlockBoss.Count];
        randWorld = new List<int>();
        comArr = new List<int>();

        bosstype = new List<int>();

        for (int i = 0; i < BossManager._instence.bossTypes.Length; i++)
        {
            bosstype.Add(BossManager._instence.bossTypes[i]);
        }


        for (int i = 0; i < 8; i++)
        {
            missionObjs[i] = maps.transform.GetChild(i).GetComponent<MissionObj>();
        }
        // Stores the load date for the current save slot as two-digit year, month and day joined
        // by slashes.
        UserData._instence.saveData.loadDay[GameInfo._instence.currentGameInfo] = DateTime.Now.ToString("yy") + "/" + DateTime.Now.ToString("MM") + "/" + DateTime.Now.ToString("dd");
        // Progress percent is (missionCount - 1) * 10, so missionCount 4 gives 30 and ten finished
        // missions give 100.
        UserData._instence.saveData.loadProgress[GameInfo._instence.currentGameInfo] = (int)Mathf.Round((UserData._instence.customerData.missionCount - 1) * 0.1f * 100);
        UserData._instence.SaveEtc();
        // Counts commanders that are unused with cmCount exactly 1 and clears every die flag; with
        // no such commander the notification is shown.
        int count = 0;
        for (int i = 0; i < 6; i++)
        {
            UserData._instence.customerData.cmData[i].die = false;
            if (!UserData._instence.customerData.cmData[i].use && UserData._instence.customerData.cmData[i].cmCount == 1)
            {
                count++;
            }
        }
        if (count == 0)
        {
            notification.SetActive(true);
        }

        // Past ten missions the scene name is switched to EventScene through SceneSystem.
        if (UserData._instence.customerData.missionCount > 10)
            SceneSystem._instence.SetSceneName("EventScene");
    }

    void Start()
    {
        // Seeded from the last chosen city; SetMission overwrites it with the city that actually
        // holds the main stage.
        mainMissionWorld = GameInfo._instence.city;
        // Weight and id per unlocked boss, in unlockBoss order.
        for (int i = 0; i < UserData._instence.customerData.unlockBoss.Count; i++)
        {
            bossTypeProbability[i].x = BossTypeValue(UserData._instence.customerData.unlockBoss[i]);
            bossTypeProbability[i].y = (UserData._instence.customerData.unlockBoss[i]);
        }
        // Clears the per-battle commander count and gold kept in GameInfo.
        GameInfo._instence.cmCount = 0;
        GameInfo._instence.gold = 0;
        mission.SetActive(1);
        // dayCount 0 marks a fresh save: the pool gets all eight cities and day one is generated
        // here once. Since dayCount is 1 by then, SetRandMission places only the main stage. Later
        // days are generated in NextSetMission.
        if (UserData._instence.customerData.dayCount == 0)
        {
            for (int i = 0; i < 8; i++)
            {
                randWorld.Add(i);
            }
            UserData._instence.customerData.dayCount = 1;
            day = UserData._instence.customerData.dayCount;
            SetRandMission();
        }
        // Story events are queued only when talkEvent2.GetEvent() returns false.
        if (!talkEvent2.GetEvent())
            SetEvent();
        // Runs after generation so new missions are drawn and mainMissionWorld is corrected before
        // any tutorial uses it.
        SetMission();
        day = UserData._instence.customerData.dayCount;
        LanguageManager._instence.GetFont(myDay);
        myDay.text = "day " + UserData._instence.customerData.dayCount.ToString();
        LanguageManager._instence.GetFont(myGold);
        myGold.text = LanguageManager._instence.GetLocalizedValue("Gold") + " : " + UserData._instence.customerData.gold.ToString();
        Corps.SetActive(false);
        // Shows the icon of each hired commander (cmCount > -1) not yet used today.
        for (int i = 0; i < 6; i++)
        {
            if (!UserData._instence.customerData.cmData[i].use && UserData._instence.customerData.cmData[i].cmCount > -1)
            {
                myLeaders.GetChild(i).gameObject.SetActive(true);
            }
        }

        SoundSystem._instence.PlayBGMSound("B_World");
        LanguageManager._instence.GetFont(missionName);
        LanguageManager._instence.GetFont(missionExplanation);
        LanguageManager._instence.GetFont(missionShow);
        LanguageManager._instence.GetFont(monsterName);

        // Until achievement 2 is reached, its progress is recomputed as the number of commanders
        // with cmCount above 0.
        if (!AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[2].achieve)
        {
            int num = 0;
            for (int i = 0; i < 6; i++)
            {
                if (UserData._instence.customerData.cmData[i].cmCount > 0)
                {
                    num++;
                }
            }
            AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[2].condition = num;
            AchieveMentManager._instence.SaveAchieveMent();
        }

        AchieveMent._instence.CheckAchieveMent();


    }

    /// <summary>
    /// Tab 0 is the shop, 1 the leader list, 2 the member list; on selects the sprite, e.g. tab 2
    /// switched on uses corpsTap[5]. Other tab values change nothing.
    /// </summary>
    void OwnSqud(int _num, bool on)
    {
        int num = 0;

        if (!on)
        {
            num = 0;
        }
        else if (on)
        {
            num = 1;
        }

        if (_num == 0)
        {
            shop.gameObject.SetActive(on);
            storeButton.sprite = corpsTap[num];
        }
        else if (_num == 1)
        {
            ownSqudLeader.gameObject.SetActive(on);
            ownSqudLeaderButton.sprite = corpsTap[num + 2];
        }
        else if (_num == 2)
        {
            ownSqudMember.gameObject.SetActive(on);
            ownSqudMemberButton.sprite = corpsTap[num + 4];
        }
    }

    /// <summary>
    /// Picks a story talk event from missionCount and the state of the main-mission city. Of the
    /// two finished states, -1 and -2, ResetCustomer counts -2 as a failure. Events 5 and 6 also
    /// move the tutorial hand and run only while their eventScene flag is unset; events 21 to 23
    /// have no flag check here.
    /// </summary>
    private void SetEvent()
    {
        if(UserData._instence.customerData.missionCount == 2)
        {
            if (UserData._instence.worldDatas[mainMissionWorld].misstionCircumstances == -1 && !UserData._instence.eventScene[4].event_Scene)
            {
                TutoHand._instence.SetNum(2);
                talkEvent2.SetEvent(5, 0, Tuto);
            }
        }
        else if (UserData._instence.customerData.missionCount == 1)
        {
            if (UserData._instence.worldDatas[mainMissionWorld].misstionCircumstances == -2 && !UserData._instence.eventScene[5].event_Scene)
            {
                TutoHand._instence.SetNum(2);
                talkEvent2.SetEvent(6, 0, Tuto);
            }
        }
        else if (UserData._instence.customerData.missionCount == 4)
        {
            if (UserData._instence.worldDatas[mainMissionWorld].misstionCircumstances == -1)
                talkEvent2.SetEvent(21, 0, null);
        }
        else if (UserData._instence.customerData.missionCount == 6)
        {
            if (UserData._instence.worldDatas[mainMissionWorld].misstionCircumstances == -1)
                talkEvent2.SetEvent(22, 0, null);
        }
        else if (UserData._instence.customerData.missionCount == 9)
        {
            if (UserData._instence.worldDatas[mainMissionWorld].misstionCircumstances == -1)
                talkEvent2.SetEvent(23, 0, null);

        }
    }

    /// <summary>
    /// Hides the previous tab before showing the new one, e.g. tapping 1 while on 0 hides the shop
    /// and shows the leader list.
    /// </summary>
    public void OwnSqudButton(int num)
    {
        SoundSystem._instence.PlayUISound("E_Button");
        OwnSqud(previousTapNum, false);
        OwnSqud(num, true);
        previousTapNum = num;
    }

    /// <summary>
    /// Map click handler: remembers the city and opens its detail panel at once.
    /// </summary>
    public void ChoiceNum(int num)
    {
        orderNum = num;
        NextButton();
    }

    public void SetAutoTuto(bool on = true)
    {
        autoTutorial.SetActive(on);
    }

    public void AutoAuToOn()
    {
        SetAutoTuto();
    }

    /// <summary>
    /// Stores currentUI 1 in the save data and hides the auto tutorial overlay.
    /// </summary>
    public void SetAuto()
    {
        UserData._instence.saveData.currentUI = 1;
        SetAutoTuto(false);
    }

    /// <summary>
    /// Each mission kind maps to its own talk event (4 for the main stage, 7 to 13 for the rest);
    /// any other value, such as an empty city, queues nothing.
    /// </summary>
    private void CheckFirstMissionEvent()
    {
        if (missionObjs[orderNum].GetMission() == (int)Missions.MainStage)
        {
            talkEvent2.SetEvent(4, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.BigMonster)
        {
            talkEvent2.SetEvent(7, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.Monsters)
        {
            talkEvent2.SetEvent(8, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.Terrorist)
        {
            talkEvent2.SetEvent(9, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.RescueCommander)
        {
            talkEvent2.SetEvent(10, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.MaterialSupply)
        {
            talkEvent2.SetEvent(11, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.RescueMercenary)
        {
            talkEvent2.SetEvent(12, 0, null);
        }
        else if (missionObjs[orderNum].GetMission() == (int)Missions.RestorationOfFacilities)
        {
            talkEvent2.SetEvent(13, 0, null);
        }


    }

    /// <summary>
    /// Main stage: once cooldown 0 is at or below zero, it goes to the city named by worldNumber
    /// (1-based) in the mission data for missionCount (also 1-based). The pool always holds 0..7 in
    /// order here, so randWorld[worldNumber - 1] is that city, e.g. worldNumber 3 gives city 2.
    /// Removing it keeps the later generators off that city.
    /// </summary>
    private void SetRandMission()
    {
        int randWorldNum = 0;

        if (UserData._instence.customerData.missionCoolTime[0] <= 0)
        {
            randWorldNum = DataManager._instence.missionData[UserData._instence.customerData.missionCount - 1].mainMissionInfos.worldNumber - 1;
            SetRandEnemyCommanderNum(randWorld[randWorldNum]);
            UserData._instence.worldDatas[randWorld[randWorldNum]].missionNumber = (int)Missions.MainStage;
            UserData._instence.worldDatas[randWorld[randWorldNum]].misstionCircumstances = (int)Missions.MainStage;
            randWorld.RemoveAt(randWorldNum);
            // Event 18 announces a new main stage on every mission after the first.
            if (UserData._instence.customerData.missionCount > 1)
                talkEvent2.SetEvent(18, 1, null);
        }
        // From day two on, attacks and side missions fill the cities still in the pool.
        if (UserData._instence.customerData.dayCount > 1)
        {
            SetInjuryMission(randWorldNum);
            SetAssistantMission();
        }
        // Leftover cities stay empty for the day; ResetCustomer refills the pool.
        randWorld.Clear();
    }

    /// <summary>
    /// Offset into leaderHeads by finished state: -1 gives 0 and -2 gives 6, so leader 3 in a -2
    /// city uses leaderHeads[9]. Any other input gives 0.
    /// </summary>
    int SetAttendLeader(int num)
    {
        int result = 0;
        if (num == -1)
        {
            result = 0;
        }
        else if (num == -2)
        {
            result = 6;
        }
        return result;
    }

    /// <summary>
    /// Redraws every city marker from its saved record. Finished cities (-1 or -2) get their check
    /// sprite and one head icon per attending leader slot above -1. Every city then gets its
    /// mission sprite, marker position and HP bar, and -2 cities go through SetCityBoom.
    /// </summary>
    private void SetMission()
    {
        int mission;
        int checkAttend = 0;
        for (int i = 0; i < 8; i++)
        {
            // Reset per city, so only the current city is passed to SetCityBoom.
            checkAttend = -1;
            mission = UserData._instence.worldDatas[i].misstionCircumstances;
            if (UserData._instence.worldDatas[i].missionNumber == (int)Missions.MainStage)
            {
                mainMissionWorld = i;
            }
            if (mission == -1)
            {
                missionObjs[i].SetCheckMission(missionCheck[0]);
                for (int j = 0; j < 2; j++)
                {
                    if (UserData._instence.worldDatas[i].attendLeaders[j] > -1)
                    {
                        head.sprite = leaderHeads[SetAttendLeader(-1) + UserData._instence.worldDatas[i].attendLeaders[j]];
                        // head is a template: its sprite is set and then its transform is cloned,
                        // so each clone keeps the sprite set just before it.
                        Transform image = Instantiate(head.transform);
                        missionObjs[i].SetContents(image);
                    }
                }
            }
            else if (mission == -2)
            {
                checkAttend = i;
                missionObjs[i].SetCheckMission(missionCheck[1]);
                for (int j = 0; j < 2; j++)
                {
                    if (UserData._instence.worldDatas[i].attendLeaders[j] > -1)
                    {

                        head.sprite = leaderHeads[SetAttendLeader(-2) + UserData._instence.worldDatas[i].attendLeaders[j]];
                        Transform image = Instantiate(head.transform);
                        missionObjs[i].SetContents(image);
                    }
                }
            }
            // Sprite index is missionNumber - 1, clamped at 0, so an empty city (0) uses
            // missionKind[0] and MissionKind(1).
            int k = UserData._instence.worldDatas[i].missionNumber - 1;
            if (k < 0)
            {
                k = 0;
            }
            missionObjs[i].SetMission(mission, missionKind[k], UserData._instence.worldDatas[i].cityHp, MissionKind(k + 1));
            missionObjs[i].SetRandPosition(UserData._instence.worldDatas[i].randWolrdPosition);
            missionObjs[i].HpCheck(UserData._instence.worldDatas[i].cityHp, UserData._instence.worldDatas[i].destroyValue);
            // SetCityBoom itself does nothing unless playGame is set and damage is pending.
            if (checkAttend != -1)
            {
                SetCityBoom(checkAttend);
            }
        }
    }

    /// <summary>
    /// Applies a city's pending damage at most once. It runs only while GameInfo.playGame is set
    /// and destroyValue is above 0. It plays the first idle explosion effect at the marker (none if
    /// all are busy), subtracts the damage from cityHp and zeroes destroyValue, e.g. hp 50 with
    /// damage 25 leaves 25.
    /// </summary>
    private void SetCityBoom(int city)
    {
        if (GameInfo._instence.playGame)
        {
            if (UserData._instence.worldDatas[city].destroyValue > 0)
            {
                for (int i = 0; i < cityBoom.Length; i++)
                {
                    if (!cityBoom[i].GetOn())
                    {
                        cityBoom[i].SetCityBoom((Vector2)missionObjs[city].MyPosition().anchoredPosition);
                        break;
                    }
                }
                // Zeroing destroyValue after subtracting keeps a second call from applying the
                // same damage again.
                UserData._instence.worldDatas[city].cityHp -= UserData._instence.worldDatas[city].destroyValue;
                UserData._instence.worldDatas[city].destroyValue = 0;
                // Queues at most one damage chat, tried in order: city destroyed (flag 19), city
                // below 30 but alive (flag 27), otherwise the general one (flag 28). A branch
                // whose flag is set falls through to the next condition. The chat calls
                // FadeNextDay when it ends.
                if (!talkEvent2.GetEvent())
                {
                    if (UserData._instence.worldDatas[city].cityHp <= 0 && !UserData._instence.eventScene[19].event_Scene)
                    {
                        effectToChat = true;
                        talkEvent2.SetEvent(20, 0.5f, FadeNextDay);
                    }
                    else if (UserData._instence.worldDatas[city].cityHp < 30 && UserData._instence.worldDatas[city].cityHp > 0 && !UserData._instence.eventScene[27].event_Scene)
                    {
                        effectToChat = true;
                        talkEvent2.SetEvent(28, 0.5f, FadeNextDay);
                    }
                    else if (!UserData._instence.eventScene[28].event_Scene)
                    {
                        effectToChat = true;
                        talkEvent2.SetEvent(29, 0.5f, FadeNextDay);
                    }
                }
                // Counts destroyed cities across the map; three or more queue event 27 with the
                // listed follow-up values.
                int dieCity = 0;
                for (int i = 0; i < 8; i++)
                {
                    if (UserData._instence.worldDatas[i].cityHp <= 0)
                    {
                        dieCity++;
                    }
                }
                if (dieCity >= 3)
                {
                    effectToChat = true;
                    talkEvent2.SetEvents(27, new int[] { -1, 6, 9 }, 0.5f);
                }
                missionObjs[city].SetDamageCity(UserData._instence.worldDatas[city].cityHp);
                // Clearing playGame makes later calls do nothing until the flag is set again;
                // ResetCustomer sets it before each call it makes.
                GameInfo._instence.playGame = false;
            }
        }
    }

    /// <summary>
    /// Places the day's attack missions. cCount is counted first for SetAssistantMission. Each
    /// attack takes a random pooled city, rolls kind 3, 4 or 5 (the int overload of Random.Range
    /// excludes 6), stores its pending damage and fills enemy data for that kind. The incoming
    /// argument is overwritten by the random pick.
    /// </summary>
    private void SetInjuryMission(int num)
    {
        cCount = 0;
        int randMissionValue;
        for (int i = 0; i < UserData._instence.customerData.cmData.Length; i++)
        {
            if (UserData._instence.customerData.cmData[i].cmCount > -1)
            {
                cCount++;
            }
        }
        // Number of attacks grows with the day. For example, on day 10 this is (1 + 2) * 0.2..1,
        // which rounds to 1..3. Attacks stop once no free city is left.
        randMissionValue = (int)Mathf.Round((1 + (day / 5f)) * UnityEngine.Random.Range(0.2f, 1));
        for (int i = 0; i < randMissionValue && randWorld.Count > 0; i++)
        {
            num = UnityEngine.Random.Range(0, randWorld.Count);
            UserData._instence.worldDatas[randWorld[num]].missionNumber = UnityEngine.Random.Range(3, 6);
            // Damage from DestroyedCity stays pending; ResetCustomer applies it through
            // SetCityBoom if the attack is still unplayed at the day's end.
            UserData._instence.worldDatas[randWorld[num]].destroyValue = DestroyedCity(UserData._instence.worldDatas[randWorld[num]].missionNumber);
            missionObjs[randWorld[num]].HpCheck(UserData._instence.worldDatas[randWorld[num]].cityHp, UserData._instence.worldDatas[randWorld[num]].destroyValue);

            // With no bosses unlocked, lower kinds are raised to Terrorist, because the boss
            // branches index into unlockBoss and the weight table, which are empty then.
            if (bossTypeProbability.Length < 1)
            {
                if (UserData._instence.worldDatas[randWorld[num]].missionNumber < (int)Missions.Terrorist)
                {
                    UserData._instence.worldDatas[randWorld[num]].missionNumber = (int)Missions.Terrorist;
                }

            }
            // Circumstances copy the kind once it is placed, which keeps the city apart from the
            // finished states -1 and -2.
            UserData._instence.worldDatas[randWorld[num]].misstionCircumstances = UserData._instence.worldDatas[randWorld[num]].missionNumber;
            if (UserData._instence.worldDatas[randWorld[num]].missionNumber == (int)Missions.BigMonster)
            {
                UserData._instence.worldDatas[randWorld[num]].monsterTypes[0] = (UserData._instence.customerData.unlockBoss[UnityEngine.Random.Range(0, UserData._instence.customerData.unlockBoss.Count)]);
                // Uses integer division: missionCount 4 gives (2 + 1) * 0.7..1.2, which rounds to
                // 2..4; the result is capped at 5.
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyScale = (int)Mathf.Round((2 + UserData._instence.customerData.missionCount / 3) * UnityEngine.Random.Range(0.7f, 1.2f));
                if (UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyScale > 5)
                {
                    UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyScale = 5;
                }
                // missionCount 5 gives 7 * 0.7..1.5, about 5 to 10 enemies; the level line works
                // the same way on day, e.g. day 4 also gives about 5 to 10.
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount = (int)Mathf.Round((5 + (UserData._instence.customerData.missionCount * 0.4f)) * UnityEngine.Random.Range(0.7f, 1.5f));
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyLevel = (int)Mathf.Round((1 + (day * 1.5f)) * UnityEngine.Random.Range(0.7f, 1.5f));
            }
            else if (UserData._instence.worldDatas[randWorld[num]].missionNumber == (int)Missions.Monsters)
            {
                // Day 14 gives 6 * 0.7..1.2, rounded to 4..7. The count is capped at 7 and every
                // counted slot gets a weighted boss from RandBoss.
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount = (int)Mathf.Round((4 + day / 7f) * UnityEngine.Random.Range(0.7f, 1.2f));
                // missionCount 2 gives 1.6 * 1.5..2.2, which rounds to 2..4.
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyScale = (int)Mathf.Round((UserData._instence.customerData.missionCount - 0.4f) * UnityEngine.Random.Range(1.5f, 2.2f));
                if (UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount > 7)
                {
                    UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount = 7;
                }
                for (int j = 0; j < UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount; j++)
                {
                    UserData._instence.worldDatas[randWorld[num]].monsterTypes[j] = (RandBoss());
                }
            }
            else if (UserData._instence.worldDatas[randWorld[num]].missionNumber == (int)Missions.Terrorist)
            {
                // missionCount 2 gives 16.6 * 0.7..1.5, about 12 to 25 enemies. The level on day 3
                // gives 7 * 0.7..2, about 5 to 14.
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyCount = (int)Mathf.Round((12 + (UserData._instence.customerData.missionCount * 2.3f)) * UnityEngine.Random.Range(0.7f, 1.5f));
                UserData._instence.worldDatas[randWorld[num]].enemyInfo.enemyLevel = (int)Mathf.Round((1 + (day * 2)) * UnityEngine.Random.Range(0.7f, 2f));
                SetRandEnemyCommanderNum(randWorld[num]);

            }
            // Takes the city out of the pool so no later pick in this method or
            // SetAssistantMission reuses it.
            randWorld.RemoveAt(num);
        }
    }

    /// <summary>
    /// Writes a random order of commander ids 0..5 into monsterTypes[0..5] of city num by drawing
    /// without replacement, so each id appears once, e.g. 3,0,5,1,4,2. Some callers then overwrite
    /// slot 0.
    /// </summary>
    private void SetRandEnemyCommanderNum(int num)
    {
        List<int> commanderIds = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            commanderIds.Add(i);
        }

        for (int i = 0; i < 6; i++)
        {
            int pick = UnityEngine.Random.Range(0, commanderIds.Count);
            UserData._instence.worldDatas[num].monsterTypes[i] = commanderIds[pick];
            commanderIds.RemoveAt(pick);
        }
    }

    /// <summary>
    /// Weighted draw: sums the weights, rolls 1..sum, then walks the entries, subtracting each
    /// weight until the roll is below the current one, and returns that entry's boss id. With
    /// weights 3 and 5, roll 2 picks the first; roll 4 becomes 1 and picks the second. Zero weights
    /// are skipped. If the walk ends without a match, final stays 0 and the first entry is
    /// returned.
    /// </summary>
    public int RandBoss()
    {
        int add = 0;
        for (int i = 0; i < bossTypeProbability.Length; i++)
        {
            add += (int)bossTypeProbability[i].x;
        }
        int num = 0;
        int final = 0;
        num = UnityEngine.Random.Range(1, add + 1);
        for (int i = 0; i < bossTypeProbability.Length; i++)
        {
            if (bossTypeProbability[i].x > 0)
            {
                if (num < bossTypeProbability[i].x)
                {
                    final = i;
                    break;
                }
                else
                {
                    num -= (int)bossTypeProbability[i].x;
                }
            }
        }
        return (int)bossTypeProbability[final].y;
    }
    /// <summary>
    /// Same weighted walk over a plain weight array, returning the index. With {70, 30} it returns
    /// 0 or 1, which becomes needC 1 or 2 below.
    /// </summary>
    public int RandOppo(int[] arr)
    {
        int add = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            add += arr[i];
        }
        int num = 0;
        int final = 0;
        num = UnityEngine.Random.Range(1, add + 1);
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 0)
            {
                if (num < arr[i])
                {
                    final = i;
                    break;
                }
                else
                {
                    num -= arr[i];
                }
            }
        }
        return final;
    }

    /// <summary>
    /// Adds side missions to the cities left in the pool, in this order: one repair job, one
    /// commander rescue, one supply run, then one mercenary rescue per failure counted in
    /// ResetCustomer. Each step removes the city it uses from the pool.
    /// </summary>
    private void SetAssistantMission()
    {
        float randValue;
        int count=0;
        

        {
            // Tracks the pooled city with the lowest cityHp, starting from a threshold of 81. On
            // the last pass, a low below 80 becomes a RestorationOfFacilities mission, e.g. hps
            // 100, 60, 75 pick the 60 city. If every city is at 80 or more, no repair job is
            // placed.
            randValue = 81;
            for (int i = 0; i < randWorld.Count; i++)
            {
                if (UserData._instence.worldDatas[randWorld[i]].misstionCircumstances <= 0)
                {
                    if (UserData._instence.worldDatas[randWorld[i]].cityHp < randValue)
                    {
                        randValue = UserData._instence.worldDatas[randWorld[i]].cityHp;
                        count = i;
                    }

                }


                if (i == randWorld.Count - 1)
                {
                    if (randValue < 80)
                    {
                        UserData._instence.customerData.needC = RandOppo(new int[]
                        {
                    70,30
                        })+1;
                        UserData._instence.customerData.needM = UnityEngine.Random.Range(1, 5);
                        UserData._instence.worldDatas[randWorld[count]].missionNumber = (int)Missions.RestorationOfFacilities;
                        UserData._instence.worldDatas[randWorld[count]].misstionCircumstances = UserData._instence.worldDatas[randWorld[count]].missionNumber;
                        randWorld.RemoveAt(count);
                    }
                }
            }
        }
        {
            // Rescue days are the multiples of cCount + 1, so with 2 hired commanders they fall on
            // days 3, 6, 9. The mission also needs cooldown 1 at or below zero, an unhired
            // commander and a free city.
            if (day % (cCount + 1) == 0)
            {
                int unhiredCount = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (UserData._instence.customerData.cmData[i].cmCount == -1)
                    {
                        comArr.Add(i);
                        unhiredCount++;
                    }
                }


                if (UserData._instence.customerData.missionCoolTime[1] <= 0)
                {
                    if (unhiredCount > 0 && randWorld.Count > 0)
                    {

                        count = UnityEngine.Random.Range(0, randWorld.Count);
                        SetRandEnemyCommanderNum(randWorld[count]);
                        UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyCount = (int)Mathf.Round((3 + (UserData._instence.customerData.missionCount * 2)) * UnityEngine.Random.Range(0.7f, 1.5f));
                        UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyLevel = (int)Mathf.Round((1 + (day * 3)) * UnityEngine.Random.Range(0.3f, 1.5f));
                        UserData._instence.worldDatas[randWorld[count]].missionNumber = (int)Missions.RescueCommander;
                        UserData._instence.worldDatas[randWorld[count]].misstionCircumstances = UserData._instence.worldDatas[randWorld[count]].missionNumber;
                        // The rescue target in slot 0 is a random unhired commander, replacing the
                        // shuffled id there.
                        UserData._instence.worldDatas[randWorld[count]].monsterTypes[0] = (comArr[UnityEngine.Random.Range(0, comArr.Count)]);

                        // Cooldown 2 is decremented each morning in NextSetMission, so no rescue
                        // appears on the next day.
                        UserData._instence.customerData.missionCoolTime[1] = 2;
                        randWorld.RemoveAt(count);
                    }
                }
            }
        }
        {
            // Float remainder of day by 1.4: day 2 gives 0.6, day 3 0.2, day 4 1.2, day 5 0.8, day
            // 6 0.4. So a supply run (which needs a boss unlocked) can appear on days 2, 4 and 5
            // but not 3 or 6.
            randValue = (day % 1.4f);
            if (randValue > 0.5f && randWorld.Count > 0 && bossTypeProbability.Length >= 1)
            {
                count = UnityEngine.Random.Range(0, randWorld.Count);
                SetRandEnemyCommanderNum(randWorld[count]);
                UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyScale = (int)Mathf.Round((2 + (UserData._instence.customerData.missionCount / 5f)) * UnityEngine.Random.Range(0.7f, 1f));
                // Uses integer day / 4: day 8 gives 6 * 0.7..1.5, about 4 to 9.
                UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyCount = (int)Mathf.Round((4 + day / 4) * UnityEngine.Random.Range(0.7f, 1.5f));
                UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyLevel = (int)Mathf.Round((1 + (UserData._instence.customerData.missionCount)) * UnityEngine.Random.Range(0.7f, 2f));
                UserData._instence.worldDatas[randWorld[count]].missionNumber = (int)Missions.MaterialSupply;
                UserData._instence.worldDatas[randWorld[count]].misstionCircumstances = UserData._instence.worldDatas[randWorld[count]].missionNumber;
                // Slot 0 gets a value 2..4 and slots 1 and 2 get weighted bosses.
                UserData._instence.worldDatas[randWorld[count]].monsterTypes[0] = UnityEngine.Random.Range(2, 5);
                for (int i = 1; i < 3; i++)
                {
                    UserData._instence.worldDatas[randWorld[count]].monsterTypes[i] = (RandBoss());
                }
                randWorld.RemoveAt(count);
            }
        }
        // Places one RescueMercenary per failed mission, stopping after eight or when the pool is
        // empty. Each has 2 to 5 targets with random ids 0..5, which may repeat; targetCount
        // records how many. failCount is zeroed afterwards so failures are not counted twice.
        for (int i = 0; i < UserData._instence.customerData.failCount; i++)
        {
            if (i > 7 || randWorld.Count == 0)
            {
                break;
            }
            count = UnityEngine.Random.Range(0, randWorld.Count);
            // Day 10 gives 15 * 0.3..2, roughly 4 to 30 enemies.
            UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyCount = (int)Mathf.Round((10 + day * 0.5f) * UnityEngine.Random.Range(0.3f, 2));
            UserData._instence.worldDatas[randWorld[count]].enemyInfo.enemyLevel = (int)Mathf.Round((1 + (day * 2)) * UnityEngine.Random.Range(0.3f, 1));
            UserData._instence.worldDatas[randWorld[count]].missionNumber = (int)Missions.RescueMercenary;
            UserData._instence.worldDatas[randWorld[count]].misstionCircumstances = UserData._instence.worldDatas[randWorld[count]].missionNumber;
            int num = UnityEngine.Random.Range(2, 6);
            for (int j = 0; j < num; j++)
            {
                UserData._instence.worldDatas[randWorld[count]].monsterTypes[j] = (UnityEngine.Random.Range(0, 6));
            }
            UserData._instence.worldDatas[randWorld[count]].targetCount = num;
            randWorld.RemoveAt(count);
        }
        UserData._instence.customerData.failCount = 0;
    }


    /// <summary>
    /// Order matters: flags reset, the first-time event 19 is queued, then ResetCustomer may raise
    /// waitTime and queue damage chats. dayCount is incremented before the fade so FadeNextDay sees
    /// the change. The fade runs directly only when no chat will call it.
    /// </summary>
    public void NextDay()
    {

        effectToChat = false;
        SoundSystem._instence.PlayUISound("E_Button");

        if (!UserData._instence.eventScene[18].event_Scene)
        {
            effectToChat = true;
            talkEvent2.SetEvent(19, 0, FadeNextDay);
        }

        waitTime = 1f;
        ResetCustomer();
        shop.ReSetStore();
        UserData._instence.customerData.dayCount++;
        if (!effectToChat)
            FadeNextDay();
    }
    /// <summary>
    /// Several chats can hand this back as their callback; only the first call, while day still
    /// lags dayCount, starts the fade, which calls NextSetMission when it ends.
    /// </summary>
    private void FadeNextDay()
    {
        if (day != UserData._instence.customerData.dayCount)
        {
            day = UserData._instence.customerData.dayCount;
            fadeDay.SetDayText(NextSetMission, day.ToString(), waitTime);
        }
    }

    /// <summary>
    /// Morning of the new day: clears marker choices, revives and frees commanders and mercenaries,
    /// ticks both cooldowns, regenerates and redraws the missions and saves both records. A cleared
    /// main stage sets cooldown 0 to 2, so one day passes without a main stage.
    /// </summary>
    private void NextSetMission()
    {
        for (int i = 0; i < 8; i++)
        {
            missionObjs[i].ChoiceReset();
        }
        for (int i = 0; i < 6; i++)
        {
            UserData._instence.customerData.cmData[i].die = false;
            UserData._instence.customerData.cmData[i].use = false;
            // use was just cleared, so this shows every hired commander.
            if (!UserData._instence.customerData.cmData[i].use && UserData._instence.customerData.cmData[i].cmCount > -1)
            {
                myLeaders.GetChild(i).gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < UserData._instence.customerData.msData.Count; i++)
        {
            UserData._instence.customerData.msData[i].use = false;
        }

        UserData._instence.customerData.missionCoolTime[0]--;
        UserData._instence.customerData.missionCoolTime[1]--;
        myDay.text = "day " + day.ToString();
        SetRandMission();
        SetMission();
        UserData._instence.SaveCustom(GameInfo._instence.currentGameInfo);
        UserData._instence.SaveWorld(GameInfo._instence.currentGameInfo);
        if (notification.activeInHierarchy)
        {
            notification.SetActive(false);
        }
        // Event 17 runs once and then Tuto2 points the hand at the rescue city.
        if (!UserData._instence.eventScene[16].event_Scene)
            talkEvent2.SetEvent(17, 1, Tuto2);
    }

    /// <summary>
    /// Closes the day. It clears the attending leaders, rebuilds the pool and, for each city,
    /// starts the main cooldown for a cleared main stage, counts -2 as a failure and settles any
    /// attack kind still unplayed. It then wipes the city record, rolls a new marker position 0..3
    /// and returns the city to the pool in index order.
    /// </summary>
    public void ResetCustomer()
    {
        ResetGameData();
        randWorld.Clear();
        for (int i = 0; i < 8; i++)
        {
            if (UserData._instence.worldDatas[i].missionNumber == (int)Missions.MainStage && UserData._instence.worldDatas[i].misstionCircumstances == -1)
            {
                if (UserData._instence.customerData.missionCoolTime[0] <= 0)
                    UserData._instence.customerData.missionCoolTime[0] = 2;
            }
            if (UserData._instence.worldDatas[i].misstionCircumstances == -2)
            {
                UserData._instence.customerData.failCount++;

            }
            // Attack kinds sit between BigMonster and Terrorist; circumstances above -1 mean the
            // attack was never finished, so its pending damage hits the city if it still stands.
            if (UserData._instence.worldDatas[i].missionNumber >= (int)Missions.BigMonster)
            {
                if (UserData._instence.worldDatas[i].missionNumber <= (int)Missions.Terrorist)
                {
                    if (UserData._instence.worldDatas[i].misstionCircumstances > -1)
                    {
                        waitTime = 2.5f;
                        GameInfo._instence.playGame = true;
                        if (UserData._instence.worldDatas[i].cityHp > 0)
                        {
                            SetCityBoom(i);
                        }
                    }
                }
            }
            UserData._instence.worldDatas[i].missionNumber = 0;
            UserData._instence.worldDatas[i].misstionCircumstances = 0;

            UserData._instence.worldDatas[i].randWolrdPosition = UnityEngine.Random.Range(0, 4);

            UserData._instence.worldDatas[i].destroyValue = 0;

            for (int j = 0; j < UserData._instence.worldDatas[i].monsterTypes.Length; j++)
            {
                UserData._instence.worldDatas[i].monsterTypes[j] = -1;
            }

            randWorld.Add(i);

        }
        // SetCityBoom clears the flag only when damage was pending, so it is cleared here too,
        // keeping a later SetMission from applying damage.
        GameInfo._instence.playGame = false;

    }

    /// <summary>
    /// Empties both leader slots of every city (-1) and zeroes the hired mercenary count in
    /// GameInfo.
    /// </summary>
    private void ResetGameData()
    {
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                UserData._instence.worldDatas[i].attendLeaders[j] = -1;
            }
        }
        GameInfo._instence.hoidMercenary = 0;
    }

    /// <summary>
    /// Scene name comes from the UI button.
    /// </summary>
    public void BackButton(string name)
    {
        SoundSystem._instence.PlayUISound("E_Button");
        SceneSystem._instence.SetSceneName(name);
    }


    /// <summary>
    /// 0 closes the mission panel back to the map; 1 closes the corps view and resets the tabs to
    /// the shop.
    /// </summary>
    public void CancleButton(int num)
    {
        SoundSystem._instence.PlayUISound("E_Button");
        if (num == 0)
        {

            maps.SetActive(true);
            mission.PlayAni("Close");
            unitZip.ImageOff();
            ShowOff(missionObjs[orderNum].GetMission());
        }
        else if (num == 1)
        {
            maps.SetActive(true);
            Corps.gameObject.SetActive(false);
            OwnSqudButton(0);
        }
    }
    /// <summary>
    /// Opens the corps view. The first visit queues shop tutorial event 3, with the tutorial hand
    /// set to step 1 if it was at 0 and to -1 otherwise.
    /// </summary>
    public void Shopping()
    {
        SoundSystem._instence.PlayUISound("E_Button");
        maps.SetActive(false);
        Corps.SetActive(true);
        if (!UserData._instence.eventScene[2].event_Scene)
        {
            if (TutoHand._instence.GetNum() == 0)
            {
                TutoHand._instence.SetNum(1);
            }
            else
            {
                TutoHand._instence.SetNum(-1);
            }
            talkEvent2.SetEvent(3, 2, Tuto);
        }
    }

    void Tuto()
    {
        TutoHand._instence.SetPosition();

    }

    /// <summary>
    /// Points the tutorial hand at the RescueCommander city; with several, the last in index order
    /// wins.
    /// </summary>
    void Tuto2()
    {
        for (int i = 0; i < 8; i++)
        {
            if (UserData._instence.worldDatas[i].missionNumber == (int)Missions.RescueCommander)
            {
                TutoHand._instence.SetPosition(missionObjs[i].transform);
            }
        }

    }

    /// <summary>
    /// Fills the detail panel for the picked city and stores its mission kind and city index in
    /// GameInfo for the next scene.
    /// </summary>
    public void NextButton()
    {
        SoundSystem._instence.PlayUISound("E_Button");
        CheckFirstMissionEvent();
        SetTextPosition(missionObjs[orderNum].GetMission());
        missionName.text = (MissionName(missionObjs[orderNum].GetMission()));
        missionExplanation.text = (Explanation(missionObjs[orderNum].GetMission()));
        missionShow.text = ShowMInfo(missionObjs[orderNum].GetMission());
        GameInfo._instence.missionInfo[0] = (missionObjs[orderNum].GetMission());
        GameInfo._instence.city = orderNum;
        mission.SetActive(0);
        mission.PlayAni("Open");

    }

    public void Startbutton()
    {
        SoundSystem._instence.PlayUISound("E_Button");
        SceneSystem._instence.SetSceneName("ChoiceCommander");
    }

    /// <summary>
    /// Answer from the confirmation dialog: true advances the day, and the dialog closes either
    /// way.
    /// </summary>
    public void NextDayInButton(bool on)
    {
        SoundSystem._instence.PlayUISound("E_Button");
        if (on)
        {
            NextDay();
        }
        nextDayMassage.gameObject.SetActive(false);
    }
    /// <summary>
    /// If any hired commander is still unused, asks for confirmation first; otherwise the day
    /// advances at once.
    /// </summary>
    public void NextDayButton()
    {
        bool checkAbleG = false;
        for (int i = 0; i < UserData._instence.customerData.cmData.Length; i++)
        {
            if (UserData._instence.customerData.cmData[i].cmCount > -1 && !UserData._instence.customerData.cmData[i].use)
            {
                checkAbleG = true;
            }
        }
        if (checkAbleG)
        {
            nextDayMassage.gameObject.SetActive(true);

            return;
        }
        if (!checkAbleG)
        {
            NextDay();
        }
    }
    /// <summary>
    /// Opens the store review page and hides the prompt.
    /// </summary>
    public void ShowReview()
    {
        Application.OpenURL("https://apps.apple.com/app/idYOUR_APP_ID?action=write-review");
        SetReview(false);
    }
    void SetReview(bool on)
    {
        review.SetActive(on);
    }
    /// <summary>
    /// Hides the prompt and shows the thank-you panel instead.
    /// </summary>
    public void OffReview()
    {
        SetReview(false);
        thanksReview.SetActive(true);
    }

}
