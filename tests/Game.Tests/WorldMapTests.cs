/*
 * Tests the world map screen (ChoiceMission) against saved slot data. Each test boots, loads slot
 * 0, edits UserData's customer and world data, builds the scene with WorldMap, then drives it
 * through its button methods and PlayerLoop frames. Results are read back through City and Kinds,
 * the map's text and animator state, and GameInfo. Several tests clear UserData and reload slot 0
 * to check what was saved. Edits must come before WorldMap, because its single frame already lets
 * the map act on them, as the played case of AttackedCityLosesItsDestroyValue shows with no
 * further call.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldMapTests : GameTest
{
    /// <summary>The world map scene: the objects ChoiceMission and its MissionInfo read, then one frame.</summary>
    static ChoiceMission WorldMap()
    {
        // Stays null until the Load callback runs; the callback assigns it so the built map can be
        // returned afterwards.
        ChoiceMission map = null;
        PlayerLoop.Load(() =>
        {
            TalkEvent2 talk = Dialogue();
            GameObject corps = UI("Corps", null);
            Shop shop = MakeShop(corps.transform);
            FadeUI fade = UI("FadeDay", null, typeof(Image), typeof(FadeUI)).GetComponent<FadeUI>();
            fade.t = Txt(fade.transform);
            fade.gameObject.SetActive(false);
            // Two boom effects, each with four hidden Fire children;
            // AttackedCityLosesItsDestroyValue checks that the first one is switched on.
            CityBoomEffect[] booms = new CityBoomEffect[2];
            for (int i = 0; i < 2; i++)
            {
                booms[i] = UI<CityBoomEffect>("Boom", null);
                for (int j = 0; j < 4; j++) UI("Fire", booms[i].transform).SetActive(false);
            }

            map = UI<ChoiceMission>("ChoiceMission", null);
            // Maps must be the map's first child, because City finds every city through
            // GetChild(0).
            GameObject maps = UI("Maps", map.transform);
            // Eight cities, each numbered by its index, so city i is child i of Maps and lines up
            // with worldDatas[i].
            for (int i = 0; i < 8; i++)
            {
                MissionObj city = UI<MissionObj>("City" + i, maps.transform);
                city.num = i;
                Image choice = UI<Image>("Choice", city.transform);
                UI("Check", choice.transform, typeof(Image));
                UI("Heads", choice.transform);
                Txt(choice.transform);
                choice.gameObject.SetActive(false);
                CityHp(city.transform);
                GameObject anchors = UI("Anchors", city.transform);
                // Every anchor gets its own position, x = 100j + 10 and y = 10i + 5; for city 2,
                // anchor 3 sits at (310, 25). CityMissionSitsAtTheDaysPosition can therefore tell
                // which anchor the Choice was moved to.
                for (int j = 0; j < 4; j++) ((RectTransform)UI("Anchor", anchors.transform).transform).anchoredPosition = new Vector2(100 * j + 10, 10 * i + 5);
                UI("O", city.transform).SetActive(false);
                UI("Destroyed", city.transform).SetActive(false);
            }
            // Five Deco children (i runs from 1 to 5) come before Missions, which makes Missions
            // child 6 of the map. Briefing, after the panel's Deco, is then its child 1, and that
            // is the path the briefing test uses.
            for (int i = 1; i < 6; i++) UI("Deco", map.transform);
            GameObject panel = UI("Missions", map.transform);
            UI("Deco", panel.transform);
            UiAni briefing = UI("Briefing", panel.transform, typeof(Animator), typeof(UiAni)).GetComponent<UiAni>();
            UI("Deco", briefing.transform);
            UI("Info", briefing.transform);

            map.unitZip = UnitList(briefing.transform);
            map.missionName = Txt(briefing.transform);
            map.missionExplanation = Txt(briefing.transform);
            map.missionShow = Txt(briefing.transform);
            map.monsterName = Txt(briefing.transform);
            map.missionMostersObj = (RectTransform)UI("Monsters", briefing.transform).transform;
            map.missionTargetObj = (RectTransform)UI("Target", briefing.transform).transform;
            map.missionNameObj = (RectTransform)map.missionName.transform;
            map.missionExplanationObj = (RectTransform)map.missionExplanation.transform;
            GameObject recovery = UI("Recovery", briefing.transform);
            // Two hidden city hp displays live under Recovery.
            map.cityRecovery = new[] { CityHp(recovery.transform), CityHp(recovery.transform) };
            recovery.SetActive(false);
            map.supplyGold = Txt(UI("Supply", briefing.transform).transform);
            map.myGold = Txt(null);
            map.myDay = Txt(null);

            map.myLeaders = UI("Leaders", null).transform;
            // Six hidden leader slots; the new-game test expects only the first one to be shown
            // after loading.
            for (int i = 0; i < 6; i++) UI("Leader", map.myLeaders).SetActive(false);
            map.shop = shop;
            map.Corps = corps;
            map.ownSqudLeader = UI("OwnSqudLeader", corps.transform);
            map.ownSqudMember = UI("OwnSqudMember", corps.transform);
            map.corpsTap = Sprites(6, "Tab");
            map.storeButton = UI<Image>("Store", null);
            map.ownSqudLeaderButton = UI<Image>("LeaderTab", null);
            map.ownSqudMemberButton = UI<Image>("MemberTab", null);
            map.missionKind = Sprites(9, "Kind");
            map.missionCheck = Sprites(2, "Result");
            map.fadeDay = fade;
            map.notification = UI("Notification", null);
            map.cityBoom = booms;
            map.nextDayMassage = UI("NextDayMessage", null);
            map.nextDayMassage.SetActive(false);
            map.leaderHeads = Sprites(12, "Head");
            map.head = UI<Image>("Head", null);
            map.talkEvent2 = talk;
            map.autoTutorial = UI("AutoTutorial", null);
            map.review = UI("Review", null);
            map.thanksReview = UI("Thanks", null);
        });
        // One frame after loading lets the map run its startup against the UserData already in
        // place.
        PlayerLoop.Frame();
        return map;
    }

    /// <summary>
    /// Walks map → Maps (child 0) → city i.
    /// </summary>
    static MissionObj City(ChoiceMission map, int i) { return map.transform.GetChild(0).GetChild(i).GetComponent<MissionObj>(); }

    /// <summary>
    /// One mission kind per world entry, in city order, so the result can be compared directly with
    /// each city's GetMission.
    /// </summary>
    static int[] Kinds() { return UserData._instence.worldDatas.Select(w => w.missionNumber).ToArray(); }

    /// <summary>Boots and loads slot 0, past the story's first steps, on the given day.</summary>
    static CustomerData Slot(int day)
    {
        Boot();
        LoadSlot(0);
        SeenStory();
        UserData._instence.customerData.dayCount = day;
        return UserData._instence.customerData;
    }

    // ---- J10 ----

    [Fact]
    public void NewGameSeedsDayOneWithTheFirstMainMission()
    {
        Boot();
        LoadSlot(0);
        ChoiceMission map = WorldMap();

        Assert.Equal(1, UserData._instence.customerData.dayCount);
        // On a fresh slot only city 2 has mission kind 1; every other city has 0.
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 8).Select(i => City(map, i).GetMission()));
        Assert.Equal("day 1", map.myDay.text);
        Assert.True(map.myLeaders.GetChild(0).gameObject.activeSelf);
        Assert.False(map.myLeaders.GetChild(1).gameObject.activeSelf);
    }

    // ---- J11 ----

    [Fact]
    public void NextDaySettlesRollsShowsTheDayAndSavesTheSlot()
    {
        CustomerData c = Slot(1);
        c.missionCount = 2;
        c.renewal = false;
        c.shopData[3].soldOut = true;
        c.msData.Add(new MercenaryData { use = true });
        // City 2 gets kind 1 with circumstances -1; after the roll no city may still have kind 1.
        UserData._instence.worldDatas[2].missionNumber = 1;
        UserData._instence.worldDatas[2].misstionCircumstances = -1;
        ChoiceMission map = WorldMap();

        // NextDayButton only shows the confirmation message and leaves the day unchanged;
        // NextDayInButton(true) does the actual settling.
        map.NextDayButton();
        Assert.True(map.nextDayMassage.activeSelf);
        Assert.Equal(1, c.dayCount);
        map.NextDayInButton(true);
        Assert.Equal(2, c.missionCoolTime[0]);
        Assert.False(c.shopData[3].soldOut);
        // The fade banner shows the new day at once. The myDay label only changes after the 70
        // frames below.
        Assert.Equal("DAY 2", map.fadeDay.t.text);
        PlayerLoop.Frames(70);
        Assert.Equal("day 2", map.myDay.text);
        // The mercenary marked use = true is cleared by the day change.
        Assert.False(c.msData[0].use);
        int[] kinds = Kinds();
        Assert.DoesNotContain(1, kinds);
        Assert.Single(kinds, 7);
        Assert.Equal(kinds, Enumerable.Range(0, 8).Select(i => City(map, i).GetMission()));

        // Clearing and reloading proves that the day, the cooldown and the rolled mission kinds
        // were written to slot 0.
        UserData._instence.Clear();
        LoadSlot(0);
        Assert.Equal((2, 1), (UserData._instence.customerData.dayCount, UserData._instence.customerData.missionCoolTime[0]));
        Assert.Equal(kinds, Kinds());
    }

    // ---- J12 ----

    [Fact]
    public void CityButtonOpensTheBriefingAndStartGoesToTheLeaderPick()
    {
        Slot(3);
        WorldData w = UserData._instence.worldDatas[5];
        // A chained assignment sets both missionNumber and misstionCircumstances to 3.
        w.missionNumber = w.misstionCircumstances = 3;
        w.monsterTypes[0] = 4;
        w.enemyInfo.enemyScale = 4;
        w.destroyValue = 50;
        // City 1 gets kind 1 with circumstances -1; tapping it must leave the briefing closed.
        UserData._instence.worldDatas[1].missionNumber = 1;
        UserData._instence.worldDatas[1].misstionCircumstances = -1;
        ChoiceMission map = WorldMap();
        Animator briefing = map.transform.GetChild(6).GetChild(1).GetComponent<Animator>();

        Tap(City(map, 1));
        Assert.False(briefing.GetBool("Open"));
        Tap(City(map, 5));
        Assert.True(briefing.GetBool("Open"));
        Assert.Equal("Giant Monster Suppression Operation", map.missionName.text);
        // The second line of missionShow is destroyValue, 50.
        Assert.Equal("A" + Environment.NewLine + "50", map.missionShow.text);
        Assert.Equal("Shark", map.monsterName.text);
        // The target image shows unitImages at monsterTypes[0] + 18, which is 4 + 18 = 22.
        Assert.Same(map.unitZip.unitImages[4 + 18], map.unitZip.targetImages[0].sprite);
        // GameInfo keeps the city's circumstances (3) as missionInfo[0], and the tapped city index
        // (5).
        Assert.Equal((3, 5), (GameInfo._instence.missionInfo[0], GameInfo._instence.city));

        // Cancel closes the briefing, hides the small monsters and empties the monster name.
        map.CancleButton(0);
        Assert.True(briefing.GetBool("Close"));
        Assert.False(map.unitZip.smallMonsters.gameObject.activeSelf);
        Assert.Equal("", map.monsterName.text);
        map.Startbutton();
        Assert.Equal("ChoiceCommander", GameInfo._instence.sceneName);
    }

    // ---- rules ----

    [Fact]
    public void DayRollPutsSupportOnTheWeakestCityAndOneRescuePerFailedCity()
    {
        CustomerData c = Slot(3);
        // A cooldown of 5 is set on the first mission slot before the roll.
        c.missionCoolTime[0] = 5;
        foreach (int i in new[] { 0, 1, 3 })
        {
            // Three cities get kind 9 with circumstances -2, and exactly three kind-9 entries must
            // remain after the roll.
            UserData._instence.worldDatas[i].missionNumber = 9;
            UserData._instence.worldDatas[i].misstionCircumstances = -2;
        }
        UserData._instence.worldDatas[6].cityHp = 50;
        UserData._instence.worldDatas[2].cityHp = 60;
        ChoiceMission map = WorldMap();
        map.NextDayInButton(true);
        PlayerLoop.Frames(70);

        int[] kinds = Kinds();
        Assert.Equal(3, kinds.Count(k => k == 9));
        // Cities 6 (hp 50) and 2 (hp 60) are checked weakest first. The first one whose kind is
        // outside 3 to 5 must hold kind 6.
        int weakestNotAttacked = new[] { 6, 2 }.First(i => kinds[i] < 3 || kinds[i] > 5);
        Assert.Equal(6, kinds[weakestNotAttacked]);
        Assert.DoesNotContain(kinds, k => k == 1 || k == 3 || k == 4 || k == 8);
    }

    [Fact]
    public void LateDaysAttackNoMoreCitiesThanAreFree()
    {
        // On day 50 exactly one city has kind 1 and none is left at 0. The roll and the new day 51
        // survive a reload.
        Slot(50);
        ChoiceMission map = WorldMap();
        map.NextDayInButton(true);
        PlayerLoop.Frames(70);

        int[] kinds = Kinds();
        Assert.Equal(1, kinds.Count(k => k == 1));
        Assert.DoesNotContain(0, kinds);
        UserData._instence.Clear();
        LoadSlot(0);
        Assert.Equal(51, UserData._instence.customerData.dayCount);
        Assert.Equal(kinds, Kinds());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AttackedCityLosesItsDestroyValue(bool played)
    {
        Slot(3);
        WorldData w = UserData._instence.worldDatas[4];
        w.missionNumber = 3;
        // When played is true, circumstances -2 and playGame are applied during WorldMap's first
        // frame. When it is false, circumstances 3 are applied by the day change. Either way the
        // city ends at hp 60 with destroyValue 40, its boom is on, and playGame is cleared.
        w.misstionCircumstances = played ? -2 : 3;
        w.destroyValue = 40;
        GameInfo._instence.playGame = played;
        ChoiceMission map = WorldMap();
        if (!played) map.NextDayInButton(true);

        Assert.Equal(60, w.cityHp);
        Assert.True(map.cityBoom[0].GetOn());
        Assert.False(GameInfo._instence.playGame);
    }

    [Fact]
    public void ThirdDestroyedCityPlaysTheBadEndingAndResetsTheSlot()
    {
        Slot(5);
        // Cities 0 and 1 are already at 0 hp, and city 4 takes 100 damage. Saving first puts this
        // state in slot 0 before the map reacts to it.
        UserData._instence.worldDatas[0].cityHp = UserData._instence.worldDatas[1].cityHp = 0;
        WorldData w = UserData._instence.worldDatas[4];
        w.missionNumber = 3;
        w.misstionCircumstances = -2;
        w.destroyValue = 100;
        UserData._instence.SaveCustom(0);
        UserData._instence.SaveWorld(0);
        GameInfo._instence.playGame = true;
        ChoiceMission map = WorldMap();
        TalkSystem talk = map.talkEvent2.talkSystem;

        // After 40 frames talk 26 is showing; each skip advances it, first to the ending image and
        // then to IntroScene.
        PlayerLoop.Frames(40);
        Assert.Equal(26, talk.talk_ID);
        Assert.True(talk.gameObject.activeSelf);
        talk.SkipButton();
        PlayerLoop.Frames(40);
        Assert.True(map.talkEvent2.EndingImage.activeSelf);
        talk.SkipButton();
        PlayerLoop.Frame();
        Assert.Equal("IntroScene", GameInfo._instence.sceneName);
        UserData._instence.Clear();
        LoadSlot(0);
        // After the ending, the reloaded slot is back at day 0 and city 0 is back at hp 100.
        Assert.Equal((0, 100), (UserData._instence.customerData.dayCount, UserData._instence.worldDatas[0].cityHp));
    }

    [Fact]
    public void CityMissionSitsAtTheDaysPosition()
    {
        Boot();
        LoadSlot(0);
        ChoiceMission map = WorldMap();
        for (int i = 0; i < 8; i++)
        {
            MissionObj city = City(map, i);
            // Anchors is child 2 of a city, and randWolrdPosition picks which of its four anchors
            // the mission Choice must sit on.
            Transform anchor = city.transform.GetChild(2).GetChild(UserData._instence.worldDatas[i].randWolrdPosition);
            Assert.Equal(((RectTransform)anchor).anchoredPosition, ((RectTransform)city.choice.transform).anchoredPosition);
        }
    }

    [Fact]
    public void EachDayBannerWaitsBeforeTheNewMissions()
    {
        Slot(0);
        ChoiceMission map = WorldMap();
        map.NextDayInButton(true);
        PlayerLoop.Frames(240);
        Assert.Equal("day 2", map.myDay.text);
        // The second press shows the old label one frame later and the new one only after 160 more
        // frames, so the banner delay applies on every day change.
        map.NextDayInButton(true);
        PlayerLoop.Frame();
        Assert.Equal("day 2", map.myDay.text);
        PlayerLoop.Frames(160);
        Assert.Equal("day 3", map.myDay.text);
    }
}
