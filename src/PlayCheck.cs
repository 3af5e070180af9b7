/*
 * Drives the end of a mission: each frame while play continues, it refreshes the top progress
 * label for the current mission type and tests for defeat, then victory. A detected result sets
 * gameCheckCount, and Update then walks a timed sequence. After 1.5 seconds it stops the units and
 * plays the Spine "failed" or "complete" animation; once that clip's length plus 1.5 seconds has
 * passed, it opens the failure or success panel, grants rewards and lists the squad by damage. The
 * outcome travels through UserData.worldDatas[city].misstionCircumstances, which Awake presets to
 * -2 (failure) and only victory paths set to -1. A victory that began as a main stage skips the
 * panels and calls GameEndOkeyButton, which banks gold, saves and changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SocialPlatforms;

public class PlayCheck : MonoBehaviour
{
    /// <summary>
    /// Supplies targetSize, the enemy pool's kill count, the rescue count and the city-hp test used
    /// by the progress label and VictoryCheck.
    /// </summary>
    public MissionCreate enemys;
    /// <summary>
    /// Result labels: index 0 failure gold, 1 failure destruction, 2 success gold, 3 restored
    /// amount; Start applies the localized font to each.
    /// </summary>
    public Text[] texts;
    /// <summary>
    /// Failure-panel bar, filled from the city's hp down by its destroyValue.
    /// </summary>
    public ImageFill cityHp;

    /// <summary>
    /// Shown only after a RestorationOfFacilities victory; filled from the city's hp up by its
    /// destroyValue.
    /// </summary>
    public ImageFill recoveryCityHp;

    public BigGoldBar bigGoldBar;
    /// <summary>
    /// Index 0 is the failure panel and index 1 the success panel, whose child 1 image is swapped
    /// for the recovery sprite.
    /// </summary>
    public GameObject[] messages;
    public GameObject specialReward;
    public UnitZip unitZip;//보상 지급 알림
    public UnitZip[] unitZipDie;//용병 목록 알림
    /// <summary>
    /// gameCheckCount is the state Update reads: 0 while playing, 1 after defeat, 2 after victory,
    /// -1 once finished, when Update does nothing; city and desCity cache the hp and destroyValue
    /// used for the result bars.
    /// </summary>
    int gameCheckCount, city,desCity;
    /// <summary>
    /// giveUpGame forces a defeat on the next check when set by GameGiveUp, and is also set on any
    /// detected result; gameEnd marks that the Spine animation has started.
    /// </summary>
    bool giveUpGame, gameEnd;
    /// <summary>
    /// delay accumulates Time.deltaTime between stages and is reset to 0 after each; spineTime is
    /// the chosen clip's length in seconds.
    /// </summary>
    float delay, spineTime;
    public PlayersManager playersManager;
    public SkeletonGraphic skeletonGraphic;

    public Portal portal;
    public Text title_Text;
    public Text mission_Text;
    public FadeOut Fade;

    /// <summary>
    /// Fixed in Awake from the starting mission type and never cleared, so it stays true after
    /// VictoryCheck switches missionInfo[0] to MainBoss; Update uses this to spot a main-stage
    /// portal clear.
    /// </summary>
    bool mainStage;
    public GameObject recoveryImage;//복구임무 보상 종류 표시
    /// <summary>
    /// Reward level set by the matching victory branch (0 main stage, 1 boss and most missions, 2
    /// Monsters, 3 restoration); passed to PlayersVictory and shown as "+n" beside living squad
    /// members.
    /// </summary>
    int levelValue;

    public Sprite recoveryResult;//복구 보상 스프라이트

    public JoyStick_UI joyStick_UI;

    public void Awake()
    {
        // Presetting failure means any exit that never records success is read by ShowMessage as a
        // defeat.
        Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances = -2;//-1 성공   -2 실패
        // GameCheck writes success only while this slot is -1.
        Singleton<GameInfo>._instence.missionInfo[1] = -1;
        // Prepares the Spine result graphic before GameCheck sets an animation on it.
        skeletonGraphic.Initialize(false);
        title_Text.text = "";

        if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage)
        {
            mainStage = true;
        }
    }

    private void Start()//폰트 가져오기
    {
        // Applies the current language's font to the title, the mission counter and every result
        // label.
        Singleton<LanguageManager>._instence.GetFont(title_Text);
        Singleton<LanguageManager>._instence.GetFont(mission_Text);

        for (int i = 0; i < texts.Length; i++)
        {
            Singleton<LanguageManager>._instence.GetFont(texts[i]);
        }
    }

    void Update()
    {
        // Until a result exists, the label is refreshed and the result tested every frame.
        if (gameCheckCount == 0)
        {
            ShowCurrentProgress();
            GameCheck();
        }
        else if (!gameEnd && gameCheckCount > 0)
        {
            delay += Time.deltaTime;
            if (delay > 1.5f)
            {
                // Defeats, and every result outside a main stage, stop play after 1.5 seconds and
                // start the animation; && binds tighter, so this reads !mainStage || (mainStage &&
                // gameCheckCount == 1).
                if (!mainStage || mainStage && gameCheckCount == 1)
                {
                    Singleton<UnitManager>._instence.PlayGame(false);
                    skeletonGraphic.gameObject.SetActive(true);
                    gameEnd = true;
                    delay = 0;
                }
                else if (mainStage && gameCheckCount == 2)
                {

                    GameEndOkeyButton();
                    // -1 matches no branch of Update, so nothing here runs again.
                    gameCheckCount = -1;
                }
            }
        }
        else if (gameCheckCount > 0 && gameEnd)
        {
            delay += Time.deltaTime;

            // Waits for the whole clip plus 1.5 seconds; for example, a 2.0-second "complete" clip
            // opens the panel 3.5 seconds after gameEnd is set.
            if (delay > spineTime + 1.5f)//스파인이 끝나고 보상 메세지 창 이동
            {
                // Hands the joystick UI the transform of the object tagged "Canvas" before the
                // panel opens.
                joyStick_UI.ChangeCanvas(GameObject.FindGameObjectWithTag("Canvas").transform);
                skeletonGraphic.gameObject.SetActive(false);

                ShowMessage();
                gameCheckCount = -1;
                delay = 0;       
                // Runs after ShowMessage has already listed the squad members.
                playersManager.MercenaryDelete();               
            }
        }
    }

    /// <summary>
    /// Picks the title key and counter by missionInfo[0]; Monsters with 4 of 10 kills shows "4/10".
    /// Main-stage and boss missions set only the title, and types with no branch, such as
    /// RestorationOfFacilities, leave both labels unchanged.
    /// </summary>
    void ShowCurrentProgress()//상단에 현재 진행도 표시
    {
        if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Secret Base Assault Operation");
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.BigMonster)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission2");
            title_Text.alignment = TextAnchor.UpperLeft;
            mission_Text.text = Singleton<GameInfo>._instence.enemyDieCount.ToString() + "/" + enemys.targetSize.ToString();
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Monsters)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission2");
            title_Text.alignment = TextAnchor.UpperLeft;
            mission_Text.text = Singleton<GameInfo>._instence.enemyDieCount.ToString() + "/" + enemys.targetSize.ToString();
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Terrorist)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission3");
            title_Text.alignment = TextAnchor.UpperLeft;
            // Terrorist progress counts kills from the enemy pool, not GameInfo.enemyDieCount.
            mission_Text.text = enemys.createEnemy.enemyPool.KilledEnemy().ToString() + "/" + enemys.targetSize.ToString();
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueCommander)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission4");
            title_Text.alignment = TextAnchor.UpperLeft;
            mission_Text.text = enemys.rescueManager.GetSize().ToString() + "/" + enemys.targetSize.ToString();
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MaterialSupply)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission5");
            title_Text.alignment = TextAnchor.UpperLeft;
            // Material supply counts gold bars, using bigGoldBar's own collected and total sizes.
            mission_Text.text = bigGoldBar.GetSize().ToString() + "/" + bigGoldBar.GetAllSize().ToString();
        }
        else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueMercenary)
        {
            title_Text.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission6");
            title_Text.alignment = TextAnchor.UpperLeft;
            mission_Text.text = enemys.rescueManager.GetSize().ToString() + "/" + enemys.targetSize.ToString();
        }
    }

    /// <summary>
    /// Defeat is tested first, so a frame that meets both conditions counts as a failure and
    /// VictoryCheck, with its unlock side effects, does not run.
    /// </summary>
    void GameCheck()
    {
        if (GameOverCheck() || giveUpGame)
        {
            giveUpGame = true;

            skeletonGraphic.AnimationState.SetAnimation(0, "failed", false);
            // The duration comes from the skeleton data so Update's wait matches the clip actually
            // played.
            spineTime = skeletonGraphic.SkeletonData.FindAnimation("failed").Duration;
            gameCheckCount = 1;

            Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances = -2;//-1 성공   -2 실패
            Singleton<GameInfo>._instence.missionInfo[1] = -1;

            return;
        }
        else if (VictoryCheck())
        {
            // The leader voice plays only for leader indices up to 5, the range looked up in
            // commdersName.
            int leaderType = Singleton<GameInfo>._instence.attendLeader[0];
            if (leaderType <= 5)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound(GameInfo.commdersName[leaderType] + "_win", Singleton<UnitManager>._instence.players[0].transform.position);
            }
            // Also set on victory, so GetGameGiveUp returns true once the game has ended either
            // way.
            giveUpGame = true;

            skeletonGraphic.AnimationState.SetAnimation(0, "complete", false);
            spineTime = skeletonGraphic.SkeletonData.FindAnimation("complete").Duration;
            gameCheckCount = 2;

            // Success is stored only when the mission type value exceeds 1 and missionInfo[1] is
            // -1; the main-stage branch of VictoryCheck sets missionInfo[1] to 0, leaving -2 in
            // place, while the boss branch resets it to -1.
            if (Singleton<GameInfo>._instence.missionInfo[0] > 1 && Singleton<GameInfo>._instence.missionInfo[1] == -1)
            {
                Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances = -1;//-1 성공   -2 실패
            }

            return;
        }
    }

    /// <summary>
    /// Opens the panel for the stored outcome; a value other than -2 or -1 opens neither panel.
    /// </summary>
    void ShowMessage()
    {
        if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances == -2)
        {
            // Achievement 10 counts failures until it is achieved.
            if (!Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[10].achieve)
            {
                Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[10].condition += 1;
            }

            SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Failed");
            messages[0].gameObject.SetActive(true);

            desCity = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].destroyValue;
            ShowMember(0);

            city = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].cityHp;
            // For example, hp 100 and destroyValue 30 draw the bar from 100 down to 70.
            cityHp.SetMinusFill(city, city - desCity);

            texts[0].text = Singleton<GameInfo>._instence.gold.ToString();//얻은 골드
            texts[1].text = desCity.ToString();//파괴량

            // Only mission type values 3, 4 and 5 set playGame.
            if (Singleton<GameInfo>._instence.missionInfo[0] < 6 && Singleton<GameInfo>._instence.missionInfo[0] > 2)
            {
                Singleton<GameInfo>._instence.playGame = true;
            }
        }
        else if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances == -1)
        {
            SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Complete");

            messages[1].gameObject.SetActive(true);
            //보상 알림
            Reward();
            texts[2].text = Singleton<GameInfo>._instence.gold.ToString();
            playersManager.PlayersVictory(levelValue);

            ShowMember(1);//용병정렬

            // For example, hp 70 and destroyValue 30 fill the bar from 70 to 100, and the stored
            // city hp becomes 100.
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RestorationOfFacilities)
            {

                desCity = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].destroyValue;
                city = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].cityHp;
                texts[3].text = desCity.ToString();
                recoveryCityHp.SetPlusFill(city, city + desCity);
                Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].cityHp = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].cityHp + desCity;

                // The needC and needM requirements are cleared once the facility is restored.
                Singleton<UserData>._instence.customerData.needC = 0;
                Singleton<UserData>._instence.customerData.needM = 0;
            }
        }
    }

    /// <summary>
    /// Sorts the squad by damage, then adds each member to list num (0 failure, 1 success). Active
    /// members get slot value 0 and "+levelValue"; inactive ones get 12 and no suffix. After
    /// sorting, squds[0] holds the highest damage and is passed with every entry as the top value.
    /// </summary>
    void ShowMember(int num)
    {
        SortDamage();
        for (int i = 0; i < playersManager.squds.Count; i++)
        {
            NewCharaterBase charater = playersManager.squds[i].GetComponent<NewCharaterBase>();
            if (charater.gameObject.activeInHierarchy)
            {
                unitZipDie[num].ShowSqudUnit((int)charater.CharacterType, charater.myName, 0, charater.Data.level, charater.accumulationDamage, playersManager.squds[0].accumulationDamage, true, "+"+ levelValue.ToString());
            }
            else if (!charater.gameObject.activeInHierarchy)
            {
                unitZipDie[num].ShowSqudUnit((int)charater.CharacterType, charater.myName, 12, charater.Data.level, charater.accumulationDamage, playersManager.squds[0].accumulationDamage, true, "");
            }
        }
    }

    /// <summary>
    /// Bubble sort, descending, that reorders playersManager.squds itself. For example, damages
    /// [10, 30, 20] become [30, 10, 20] and then [30, 20, 10] in the first pass. Strict &lt; keeps
    /// members with equal damage in their existing order.
    /// </summary>
    private void SortDamage()
    {
        for (int i = 0; i < playersManager.squds.Count; i++)
        {
            for (int j = 0; j < playersManager.squds.Count - 1 - i; j++)
            {
                if (playersManager.squds[j].accumulationDamage < playersManager.squds[j + 1].accumulationDamage)
                {
                    NewCharaterBase tempSquds = playersManager.squds[j];
                    playersManager.squds[j] = playersManager.squds[j + 1];
                    playersManager.squds[j + 1] = tempSquds;
                }
            }
        }
    }

    /// <summary>
    /// Returns true after a forced give-up or once any result has been detected.
    /// </summary>
    public bool GetGameGiveUp()
    {
        return giveUpGame;
    }

    /// <summary>
    /// Takes effect on the next frame GameCheck runs; it has no effect once gameCheckCount is
    /// nonzero.
    /// </summary>
    public void GameGiveUp()
    {
        giveUpGame = true;
    }

    /// <summary>
    /// Tests the current mission type's win condition and applies that mission's side effects on
    /// the frame it returns true. The first matching branch wins, and the check runs each frame
    /// until a result is found.
    /// </summary>
    bool VictoryCheck()
    {
        bool victory = false;

        if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage)//스테이지 2
        {
            // Switches to the boss phase; setting missionInfo[1] to 0 stops GameCheck from
            // recording success for this clear.
            Singleton<GameInfo>._instence.missionInfo[0] = (int)Missions.MainBoss;
            Singleton<GameInfo>._instence.missionInfo[1] = 0;
            // missionData is indexed by missionCount - 1, so missionCount must be at least 1 here.
            if(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.bossinfo.Length > 0)
            {
                int lenth = Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.bossinfo.Length;
                for (int i = 0; i < lenth; i++)
                {
                    // Every bossType above -1 is unlocked as bossType - 1 (3 becomes 2), and
                    // Contains keeps the list free of duplicates.
                    if (Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.bossinfo[i].bossType > -1)
                    {
                        if (!Singleton<UserData>._instence.customerData.unlockBoss.Contains(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.bossinfo[i].bossType - 1))
                        {
                            Singleton<UserData>._instence.customerData.unlockBoss.Add(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.bossinfo[i].bossType - 1);
                        }
                    }
                }
            }

            if(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.leaderType.Length > 0)
            {
                int lenth = Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.leaderType.Length;
                for (int i = 0; i < lenth; i++)
                {
                    // Leader types are unlocked as stored, again skipping negatives and
                    // duplicates.
                    if (Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.leaderType[i] > -1)
                    {
                        if (!Singleton<UserData>._instence.customerData.unlockEnemy.Contains(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.leaderType[i]))
                        {
                            Singleton<UserData>._instence.customerData.unlockEnemy.Add(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.stage.leaderType[i]);
                        }
                    }
                }
            }
            
            // Releases the leaders in attend slots 0 and 1; -1 marks an empty slot.
            for(int i = 0; i < 2; i++)
            {
                if(Singleton<GameInfo>._instence.attendLeader[i] > -1)
                {
                    Singleton<UserData>._instence.customerData.cmData[Singleton<GameInfo>._instence.attendLeader[i]].use = false;
                }
            }
            Fade.ChangeFade();

            victory = true;
            levelValue = 0;
        }
        else if ((enemys.DieCheck() || Singleton<GameInfo>._instence.enemyDieCount == enemys.targetSize) && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss)
        {
            if (Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.bossinfo.Length > 0)
            {
                int lenth = Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.bossinfo.Length;
                for (int i = 0; i < lenth; i++)
                {
                    if(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.bossinfo[i].bossType > -1)
                    {
                        if (!Singleton<UserData>._instence.customerData.unlockBoss.Contains(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.bossinfo[i].bossType - 1))
                        {
                            Singleton<UserData>._instence.customerData.unlockBoss.Add(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.bossinfo[i].bossType - 1);
                        }
                    }
                    
                }

                
            }

            if (Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.leaderType.Length > 0)
            {
                int lenth = Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.leaderType.Length;
                for (int i = 0; i < lenth; i++)
                {
                    if (Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.leaderType[i] > -1)
                    {
                        if (!Singleton<UserData>._instence.customerData.unlockEnemy.Contains(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.leaderType[i]))
                        {
                            Singleton<UserData>._instence.customerData.unlockEnemy.Add(Singleton<DataManager>._instence.missionData[Singleton<UserData>._instence.customerData.missionCount - 1].mainMissionInfos.boss.leaderType[i]);
                        }
                    }
                }
            }

            // Resetting missionInfo[1] lets GameCheck record success; the higher missionCount
            // selects the next missionData entry and feeds GameEndOkeyButton's scene choice.
            Singleton<GameInfo>._instence.missionInfo[1] = -1;
            Singleton<UserData>._instence.customerData.missionCount += 1;
            victory = true;
            levelValue = 1;
        }
        else if (Singleton<GameInfo>._instence.enemyDieCount == enemys.targetSize && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.BigMonster)
        {
            // Calls ScriptOff on the enemy pool once the big monster target is met.
            enemys.createEnemy.enemyPool.ScriptOff();
            victory = true; levelValue = 1;           
        }
        else if (Singleton<GameInfo>._instence.enemyDieCount == enemys.targetSize && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Monsters)
        {
            victory = true; levelValue = 2;
        }
        else if (enemys.createEnemy.enemyPool.KilledEnemy() == enemys.targetSize && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Terrorist)
        {
            victory = true; levelValue = 1;
        }
        else if (CityHpHeal() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RestorationOfFacilities)
        {
            messages[1].transform.GetChild(1).GetComponent<Image>().sprite = recoveryResult;
            recoveryCityHp.gameObject.SetActive(true);
            recoveryImage.SetActive(true);
            levelValue = 3;
            victory = true;
        }
        else if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueCommander)
        {
            victory = true; levelValue = 1;
        }
        else if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MaterialSupply)
        {
            victory = true; levelValue = 1;
        }
        else if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueMercenary)
        {
            victory = true; levelValue = 1;
        }

        return victory;
    }

    /// <summary>
    /// Called only from the success branch of ShowMessage; mission types with no branch here get no
    /// extra reward.
    /// </summary>
    void Reward()
    {

        if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueCommander)
        {
            Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[1].condition += 1;

            if (!Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[2].achieve)
            {   
                // Starts at 1 and adds one for each of the first six commanders with cmCount above
                // 0; two owned gives 3.
                int count = 1;
                for (int i = 0; i < 6; i++)
                {
                    if (Singleton<UserData>._instence.customerData.cmData[i].cmCount > 0)
                        count += 1;
                }
                Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[2].condition = count;
            }

            Singleton<AchieveMentManager>._instence.SaveAchieveMent();

            specialReward.gameObject.SetActive(true);
            unitZip.OnShowReward();
            // Grants the commander stored in monsterTypes[0] at level 1 with possessCount 2 and
            // marks it in use.
            Singleton<UserData>._instence.customerData.cmData[Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]].cmCount = 1;
            Singleton<UserData>._instence.customerData.cmData[Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]].cmLevel = 1;
            Singleton<UserData>._instence.customerData.cmData[Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]].possessCount = 2;
            Singleton<UserData>._instence.customerData.cmData[Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]].use = true;
            // Writes success again for this mission.
            Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].misstionCircumstances = -1;//-1 성공   -2 실패        
            unitZip.ShowSqudUnit(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0], Singleton<LanguageManager>._instence.GetLeaderNames(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[0]), 0, 1, Singleton<UnitManager>._instence.rescueMember[0].accumulationDamage, playersManager.squds[0].accumulationDamage, false, "");
        }
        else if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.RescueMercenary)
        {
            specialReward.gameObject.SetActive(true);
            unitZip.OnShowReward();

            int count = 0;
            // monsterTypes and resCueMemberLevel are indexed by the same i, so both must be at
            // least as long as rescueMember.
            for (int i = 0, n = Singleton<UnitManager>._instence.rescueMember.Count; i < n; i++ )
            {
               
                // Skips slots marked -1 and rescued members that are no longer active.
                if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[i] != -1 && Singleton<UnitManager>._instence.rescueMember[i].gameObject.activeInHierarchy)
                {
                    MercenaryData newMercenaryData = new MercenaryData();

                    newMercenaryData.msCount = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].monsterTypes[i];
                    newMercenaryData.msLevel = playersManager.resCueMemberLevel[i];
                    // The integer Random.Range excludes its maximum, so nameNumber falls in
                    // 0..231.
                    newMercenaryData.nameNumber = UnityEngine.Random.Range(0, 232);

                    Singleton<UserData>._instence.customerData.msData.Add(newMercenaryData);


                    // The name table is chosen by msCount % 2.
                    unitZip.ShowSqudUnit(newMercenaryData.msCount, Singleton<LanguageManager>._instence.GetNames(newMercenaryData.msCount%2, newMercenaryData.nameNumber), 6, newMercenaryData.msLevel, Singleton<UnitManager>._instence.rescueMember[i].accumulationDamage, playersManager.squds[0].accumulationDamage, false, "");
                    count++;
                }
                
            }
        }
        else if (portal.GetClear() && Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MaterialSupply)
        {
            // Each bar is worth 200; three bars add 600 to both achievement 15 and the session
            // gold.
            Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition += bigGoldBar.GetSize() * 200;
            
            Singleton<AchieveMentManager>._instence.SaveAchieveMent();
            Singleton<GameInfo>._instence.gold += bigGoldBar.GetSize() * 200;
            // The leaderboard receives the achievement's running total, not this mission's amount.
            Singleton<SteamData>._instence.steamLeaderBoards[0].UpdateScore(Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);
        }
    }

    /// <summary>
    /// A player counts as dead when its child at index 1 is inactive.
    /// </summary>
    bool GameOverCheck()
    {
        int dieMembers = 0;
        List<UnitBase> members = Singleton<UnitManager>._instence.players;

        for (int i = 0, n = members.Count; i < n; i++)
        {
            if (!members[i].transform.GetChild(1).gameObject.activeInHierarchy)
                dieMembers++;
        }

        // Game over when every player is dead or players[0] is inactive; an empty list gives 0 ==
        // 0, and the || stops members[0] from being read.
        if (members.Count == dieMembers || !members[0].gameObject.activeInHierarchy)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Delegates the restoration win test to enemys.GetCityHp.
    /// </summary>
    bool CityHpHeal()
    {
        return enemys.GetCityHp();
    }

    /// <summary>
    /// Used by Update after a main-stage clear and available as a public end button.
    /// </summary>
    public void GameEndOkeyButton()
    {
        Singleton<UnitManager>._instence.ClearList();
        Singleton<AchieveMentManager>._instence.SaveAchieveMent();
        // Banks the session gold before it is reset to 0 below; reversing these steps would lose
        // it.
        Singleton<UserData>._instence.customerData.gold += Singleton<GameInfo>._instence.gold;

        Singleton<GameInfo>._instence.cmCount = 0;
        Singleton<GameInfo>._instence.msCount = 0;
        Singleton<GameInfo>._instence.gold = 0;
        Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);
        Singleton<UserData>._instence.SaveWorld(Singleton<GameInfo>._instence.currentGameInfo);

        // A missionCount of 10 or less moves on through OverNextScene; above 10, EventScene is
        // selected instead.
        if (Singleton<UserData>._instence.customerData.missionCount <= 10)
        {
            SingletonOBJ<SceneSystem>._instence.OverNextScene();
        }
        else if (Singleton<UserData>._instence.customerData.missionCount > 10)
        {
            SingletonOBJ<SceneSystem>._instence.SetSceneName("EventScene");
        }

         // The button sound plays whichever scene is chosen.
         SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
    }
    
    /// <summary>
    /// Leaderboard score callback with the IScore signature; it logs the value or reports that none
    /// exists.
    /// </summary>
    private void OnLocalUserScoreLoaded(string leaderboardName, IScore score)
    {
        if (score != null)
        {
            Debug.Log("Your score is: " + score.value);
        }
        else
        {
            Debug.Log("You don't have any score reported to leaderboard " + leaderboardName);
        }
    }
}
