using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

public class ResultCameraTests : BattleTest
{
    /// <summary>
    /// Set by Mission and read by the tests; they stay null in tests that never call Mission.
    /// </summary>
    PlayCheck check;
    MissionCreate mission;
    RescueManager rescue;
    SkeletonGraphic result;

    /// <summary>A battle of the given mission kind with its result checker, as the battle scene holds it.</summary>
    void Mission(int kind, int targetSize = 0)
    {
        // Battle must come first: it supplies the playersManager, leader, createEnemy and canvas
        // used below.
        Battle();
        GameInfo info = Singleton<GameInfo>._instence;
        // The kind goes into missionInfo[0]; for kind 1 the win test later expects this slot to
        // read 2.
        info.missionInfo[0] = kind;
        info.city = 0;
        info.attendLeader = new[] { 0, -1 };
        for (int i = 0; i < 6; i++) info.mercenaryChoiceinfo[i] = new MercenaryChoiceInfo { type = -1 };
        playersManager.squds.Add(leader);
        // The rescue object sits at x = 10, the same point the portal is moved to when a kind has
        // no foes.
        rescue = Rescue(new Vector3(10f, 0f));
        // Everything in the lambda is made as in a scene load, so all these fields are filled
        // before the components' Awake runs.
        PlayerLoop.Load(() =>
        {
            mission = new GameObject("MissionCreate").AddComponent<MissionCreate>();
            mission.enabled = kind == 6; // the recovery mission builds nothing; the others' set-up is J17's, made here by hand
            mission.createEnemy = createEnemy;
            mission.createBoss = new GameObject("CreateBoss").AddComponent<CreateBoss>();
            mission.rescueManager = rescue;
            mission.portal = rescue.portal;
            GameObject map = new GameObject("Map");
            // The map is made inactive so that no city is built from it.
            map.SetActive(false);
            mission.map = map.AddComponent<MapCreate>();

            Transform canvas = this.canvas.transform;
            result = UI<SkeletonGraphic>("Result", canvas);
            // Hidden at first; Shown reads its track 0, and the tests expect that track to be
            // empty until a mission ends.
            result.gameObject.SetActive(false);
            GameObject lost = UI("Failed", canvas), won = UI("Complete", canvas);
            UI<Text>("Title", won.transform);
            UI<Image>("Reward", won.transform);
            lost.SetActive(false);
            won.SetActive(false);
            check = new GameObject("PlayCheck").AddComponent<PlayCheck>();
            check.enemys = mission;
            // Four texts; the gold-bar test expects texts[2] to show the gold paid.
            check.texts = Enumerable.Range(0, 4).Select(i => UI<Text>("Text" + i, canvas)).ToArray();
            check.cityHp = CityHp(lost.transform);
            check.recoveryCityHp = CityHp(won.transform);
            check.bigGoldBar = rescue.bigGold;
            // Index 0 is the lost panel and index 1 the won panel; the tests check messages[1]
            // after a win and messages[0] after a loss.
            check.messages = new[] { lost, won };
            check.specialReward = UI("SpecialReward", won.transform);
            check.unitZip = UnitList(won.transform);
            // Ordered like messages: the lost list first, the won list second.
            check.unitZipDie = new[] { UnitList(lost.transform), UnitList(won.transform) };
            check.playersManager = playersManager;
            check.skeletonGraphic = result;
            check.portal = rescue.portal;
            check.title_Text = UI<Text>("MissionTitle", canvas);
            check.mission_Text = UI<Text>("MissionProgress", canvas);
            check.Fade = UI<FadeOut>("Fade", canvas);
            check.Fade.gameObject.AddComponent<Image>();
            check.recoveryImage = UI("RecoveryImage", won.transform);
            check.recoveryResult = new Sprite();
            check.joyStick_UI = UI<JoyStick_UI>("JoyStick", UI<GraphicRaycaster>("PadCanvas", null).transform);
        });
        // targetSize is set after Load, so Awake has already run by the time it changes.
        mission.targetSize = targetSize;
        // The rescue object stays active only for kinds 7, 8 and 9.
        rescue.gameObject.SetActive(kind >= 7);
    }

    /// <summary>Starts the fight, as the battle's opening event does.</summary>
    static void Begin() { Singleton<UnitManager>._instence.PlayGame(true); }

    /// <summary>The soldiers the set-up spawns for a kind (MissionCreate's CreatreEnemyC/M calls).</summary>
    Enemy[] Foes(int kind)
    {
        // Kinds 3, 4 and 5 get a C soldier, and kinds 2 and 5 get an M soldier, so kind 5 gets
        // two, matching its targetSize of 2. Kinds 1, 6, 7, 8 and 9 get none.
        if (kind == 3 || kind == 4 || kind == 5) createEnemy.CreatreEnemyC(1, 1f, new[] { 0 });
        if (kind == 2 || kind == 5) createEnemy.CreatreEnemyM(1, 1f);
        // This returns every Enemy that UnitManager holds, not only the ones just spawned.
        return Singleton<UnitManager>._instence.enemys.OfType<Enemy>().ToArray();
    }

    /// <summary>
    /// Null while nothing is playing on track 0, as before any result is shown.
    /// </summary>
    string Shown() { return result.AnimationState.GetCurrent(0)?.Animation.Name; }

    [Fact]
    public void GoldBarMissionWonPaysTheBarsBanksTheGoldAndGoesBackToTheWorldMap()
    {
        // Kind 8 with a target of 3 gold bars.
        Mission(8, 3);
        Begin();
        rescue.bigGold.SetSize(3);
        // Two bars are dropped at x = 5 next to the big bar, whose size is set to 3.
        rescue.CreateRescueGoldBar(2, new Vector3(5f, 0f));
        PlayerLoop.Frames(2);
        // The leader stands in the big bar's trigger for 190 frames, leaves it, then enters the
        // portal to finish.
        rescue.bigGold.SendMessage("OnTriggerEnter2D", leader.BCol());
        PlayerLoop.Frames(190);
        rescue.bigGold.SendMessage("OnTriggerExit2D", leader.BCol());
        rescue.portal.SendMessage("OnTriggerEnter2D", leader.BCol());

        PlayerLoop.Frames(250);

        Assert.Equal("complete", Shown());
        Assert.True(check.messages[1].activeSelf);
        // 300 gold is shown in texts[2] and held in GameInfo until the OK button is pressed.
        Assert.Equal(300, Singleton<GameInfo>._instence.gold);
        Assert.Equal("300", check.texts[2].text);
        Assert.Equal(2, Singleton<UserData>._instence.customerData.cmData[0].cmLevel);
        // A misstionCircumstances of -1 follows a win; after a loss the same field holds -2.
        Assert.Equal(-1, Singleton<UserData>._instence.worldDatas[0].misstionCircumstances);

        // After OK the scene turns to WorldMap and GameInfo's gold falls to 0. Reloading slot 0
        // into a zeroed customerData then yields 600, the gold now in the save.
        check.GameEndOkeyButton();
        PlayerLoop.Frame();

        Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Singleton<GameInfo>._instence.gold);
        Singleton<UserData>._instence.customerData.gold = 0;
        Singleton<UserData>._instence.LoadCustom(0);
        Assert.Equal(600, Singleton<UserData>._instence.customerData.gold);
    }
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    public void EachMissionKindIsWonByReachingItsGoal(int kind)
    {
        // Kind 5 spawns two foes, so it gets a target of 2; every other kind gets 1.
        Mission(kind, kind == 5 ? 2 : 1);
        Enemy[] foes = Foes(kind);
        Begin();
        PlayerLoop.Frames(2);
        // Kind 6 is expected to show "complete" after only the first 2 frames, with no action from
        // the test.
        if (kind != 6)
        {
            Assert.Null(Shown());
            if (foes.Length == 0)
            {
                // With no foes to kill, the goal is the portal: it is placed at the rescue point
                // and the leader enters it.
                rescue.portal.SetPosition(new Vector3(10f, 0f), true);
                rescue.portal.SendMessage("OnTriggerEnter2D", leader.BCol());
            }
            // 100000 damage from a "Bullet" hit kills each foe outright.
            foreach (Enemy foe in foes) Hit(foe, leader, 100000f, "Bullet");
            PlayerLoop.Frames(160);
        }

        Assert.Equal("complete", Shown());
        // Kind 1 is checked through missionInfo[0] rather than through the world save.
        if (kind == 1) Assert.Equal(2, Singleton<GameInfo>._instence.missionInfo[0]);
        else Assert.Equal(-1, Singleton<UserData>._instence.worldDatas[0].misstionCircumstances);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DownedSquadOrGivingUpLosesTheMission(bool giveUp)
    {
        Mission(3, 1);
        Foes(3);
        Begin();
        PlayerLoop.Frames(2);

        // Both paths must end the same way: giving up, or the leader taking a lethal hit from
        // itself.
        if (giveUp) check.GameGiveUp();
        else Hit(leader, leader, 100000f);
        PlayerLoop.Frames(250);

        Assert.Equal("failed", Shown());
        Assert.True(check.messages[0].activeSelf);
        Assert.Equal(-2, Singleton<UserData>._instence.worldDatas[0].misstionCircumstances);
        // Achievement 10 reads 1 after the loss, and playGame stays true.
        Assert.Equal(1, Achievement(10));
        Assert.True(Singleton<GameInfo>._instence.playGame);
    }
    [Fact]
    public void CameraLeadsTheLeaderStopsAtTheMapEndAndShakes()
    {
        Battle();
        PlayerLoop.Load(() =>
        {
            cameraMove.map = City();
            cameraMove.map.currentNum = 4;
        });
        Camera view = cameraMove.GetComponent<Camera>();
        PlayerLoop.Frames(60);
        // The visible world width of an orthographic view is 2 × size × aspect.
        float width = 2f * view.orthographicSize * view.aspect;
        Assert.Equal(5.4f, view.orthographicSize, 3);
        Assert.Equal(0x24 / 255f, view.backgroundColor.b, 3);
        // After 60 frames the camera stands 0.3 view widths to the right of x = 0.
        Assert.Equal(0.3f * width, view.transform.position.x, 2);

        leader.transform.position = new Vector3(19f, 1f);
        PlayerLoop.Frames(300);
        // With the leader at x = 19, the right edge clamps at the map end of 20. At size 5.4 and
        // aspect 16:9 the width is about 19.2, so the camera x is about 10.4.
        Assert.Equal(20f - width / 2f, view.transform.position.x, 1);
        Assert.Equal(1f, view.transform.position.y, 1);

        // One shake frame moves the camera off y = 1 and turns on the red bar.
        cameraMove.SetShake();
        PlayerLoop.Frame();
        Assert.NotEqual(1f, view.transform.position.y);
        Assert.True(cameraMove.redBar.gameObject.activeSelf);

        // The menu background's camera follows a boss the same way, and its shakes settle back too.
        MainCamera bossView = null;
        PlayerLoop.Load(() =>
        {
            new GameObject("Boss") { tag = "Boss" };
            bossView = new GameObject("BossCamera", typeof(Camera)).AddComponent<MainCamera>();
        });
        PlayerLoop.Frames(60);
        // Forty shakes, six frames apart, then 300 quiet frames; the boss camera must settle back
        // to y = 0.
        for (int i = 0; i < 40; i++) { bossView.SetShake(); PlayerLoop.Frames(6); }
        PlayerLoop.Frames(300);
        Assert.Equal(0f, bossView.transform.position.y, 2);
    }
    /// <summary>An inactive city whose ground ends stand at ±20: the camera reads them; the city itself is J17's.</summary>
    static MapCreate City()
    {
        GameObject map = new GameObject("Map");
        // Inactive so that MapCreate does not build a city; only the ground's children are read.
        map.SetActive(false);
        MapCreate city = map.AddComponent<MapCreate>();
        city.ground = new GameObject("Ground").transform;
        Child(city.ground.gameObject, "Floor");
        Child(city.ground.gameObject, "LeftEnd");
        Child(city.ground.gameObject, "RightEnd");
        // Child 0, the floor, stays at the origin; children 1 and 2 are the left and right ends.
        city.ground.GetChild(1).position = new Vector3(-20f, 0f);
        city.ground.GetChild(2).position = new Vector3(20f, 0f);
        return city;
    }

    /// <summary>The menu's background: a demo squad (MainPlayer) and a demo boss (MainEnemy) with the boss camera.</summary>
    [Fact]
    public void MenuBackgroundPutsADemoSquadAgainstADemoBoss()
    {
        Boot();
        Singleton<UserData>._instence.customerData.unlockBoss.Add(2); // the sheep, unlocked last
        UnityEngine.Random.InitState(2); // the demo boss's roll comes out in the upper half
        MainCamera view = null;
        MainPlayer squad = null;
        GameObject guide = null;
        PlayerLoop.Load(() =>
        {
            view = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.AddComponent<MainCamera>();
            // Made disabled; the test later asserts that it has been enabled during the demo.
            view.enabled = false;
            view.map = City();
            Pools();
            MainEnemy boss = new GameObject("MainEnemy").AddComponent<MainEnemy>();
            boss.createBoss = new GameObject("CreateBoss").AddComponent<CreateBoss>();
            // The boss pool shares the battle's damage-text and effect pools.
            boss.createBoss.bossPool = Bosses(canvas, hpCanvas.GetComponentInChildren<DamageTextPool>(),
                gunLocker.GetComponentInChildren<EffectPool>(), new GameObject("Bosses").transform);
            boss.createEnemy = createEnemy;
            boss.map = view.map;
            boss.c = view;

            NewCharaterBase follow = UnityEngine.Object.Instantiate(UnitPrefab<NewCharaterBase>(CharacterType.MARK, "Untagged", "Default"));
            Inspector.Set(follow, "unitData", Singleton<DataManager>._instence.unitDatas[0]);
            // This one unit is both the boss's player and the leader every squad member must
            // follow.
            guide = boss.player = follow.gameObject;
            squad = new GameObject("MainPlayer").AddComponent<MainPlayer>();
            // Seats are filled with safeLife, so every squad member's HP must exceed 9999000.
            Seats(squad.gameObject, safeLife);
            squad.hpBar = new[] { new GameObject("HpBars") };
            UnityEngine.Object.Instantiate(mercenaryPool.barImage, squad.hpBar[0].transform);
            squad.mercenaryPool = mercenaryPool;
            squad.mapcreate = view.map;
            Inspector.Set(squad, "gunLocker", gunLocker);
            Inspector.Set(squad, "skilleZip", skilleZip);
            Inspector.Set(squad, "player", follow);
        });

        PlayerLoop.Frames(180);

        UnitManager units = Singleton<UnitManager>._instence;
        // Exactly one enemy is expected, and it must be a boss.
        BossBase demoBoss = Assert.IsAssignableFrom<BossBase>(Assert.Single(units.enemys));
        Assert.Equal(26, units.players.Count);
        Assert.All(units.players, p => Assert.True(p.playGame && p.HP > 9999000f));
        Assert.All(units.players, p => Assert.Same(guide.GetComponent<NewCharaterBase>(), ((NewCharaterBase)p).unit));
        Assert.True(demoBoss.playGame);
        // The guide is parented to the demo boss, and at least one squad member targets that boss.
        Assert.Same(demoBoss.transform, guide.transform.parent);
        Assert.Contains(units.players, p => ((AIFunction)p).charObj == demoBoss);
        Assert.True(view.enabled);
        // The menu camera is expected within 10 units of the boss's x.
        Assert.InRange(view.transform.position.x, demoBoss.transform.position.x - 10f, demoBoss.transform.position.x + 10f);
        Assert.Equal(BossName.Sheep, demoBoss.bossName);
    }
}
