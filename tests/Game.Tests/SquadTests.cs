/*
 * Drives the squad screens end to end: leader pick, troop pick, the rosters and the shop. Each
 * screen is assembled in code inside PlayerLoop.Load with a fixed child order that the tests index
 * by position, then one frame is stepped before the test taps entries and calls the screen's
 * buttons directly. Slot boots the game and loads save slot 0 with a mission picked, and the tests
 * seed UserData before building a screen. Persistence is checked by clearing UserData and
 * reloading slot 0, so assertions after that read what was saved rather than what was left in
 * memory.
 */
using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SquadTests : GameTest
{
    /// <summary>The view that shows a status panel: child 2 is its text.</summary>
    static GameObject Status(Transform parent)
    {
        GameObject status = UI("Status", parent);
        UI("Bg", status.transform);
        UI("Title", status.transform);
        Txt(status.transform);
        return status;
    }

    /// <summary>
    /// Builds the shop with no parent inside a scene load and steps one frame before handing it
    /// back, so the first assertion sees the shop after that frame.
    /// </summary>
    static Shop Shop()
    {
        Shop shop = null;
        PlayerLoop.Load(() => shop = MakeShop(null));
        PlayerLoop.Frame();
        return shop;
    }

    /// <summary>
    /// Stock entries sit under the shop's child 1, so Product(shop, 2) is the third stock slot.
    /// </summary>
    static SHopChoice Product(Shop shop, int i) { return shop.transform.GetChild(1).GetChild(i).GetComponent<SHopChoice>(); }

    /// <summary>
    /// Three decoration children come first, so leader i is child 3 + i; each leader holds a
    /// portrait, a mark and two texts, and its num matches its position.
    /// </summary>
    static ChoiceData LeaderPick()
    {
        ChoiceData data = null;
        PlayerLoop.Load(() =>
        {
            data = UI<ChoiceData>("ChoiceData", null);
            for (int i = 0; i < 3; i++) UI("Deco", data.transform);
            for (int i = 0; i < 6; i++)
            {
                Choice c = UI<Choice>("Leader" + i, data.transform);
                c.num = i;
                UI("Portrait", c.transform, typeof(Image));
                UI("Mark", c.transform, typeof(Image));
                Txt(c.transform);
                Txt(c.transform);
            }
            // Every field the screen reads is assigned inside the load callback, before the frame
            // is stepped.
            data.notCleck = UI("NotCheck", null);
            data.unitStatus = Status(null);
            data.selectImage = Sprites(2, "Seat");
            data.gold = Txt(null);
            data.leaderName = Txt(null);
            data.cmLv_NeedGold = Txt(null);
            data.talkEvent2 = UI<TalkEvent2>("TalkEvent", null);
        });
        PlayerLoop.Frame();
        return data;
    }

    /// <summary>
    /// Builds the troop-pick screen and the list that fills it; the list gets an entry prefab (an
    /// image, then a text) and is pointed back at the screen so that taps on entries update its
    /// panel and counts.
    /// </summary>
    static (ChoiceData_M data, AddContents list) TroopPick()
    {
        ChoiceData_M data = null;
        AddContents list = null;
        PlayerLoop.Load(() =>
        {
            data = UI<ChoiceData_M>("ChoiceData_M", null);
            for (int i = 0; i < 3; i++) UI("Deco", data.transform);
            GameObject marks = UI("Marks", data.transform);
            // Six seat marks, all hidden at first.
            for (int i = 0; i < 6; i++) UI("Mark", marks.transform, typeof(Image)).SetActive(false);
            UI("Deco", data.transform);
            UI("Block", data.transform).SetActive(false);
            data.unitStatus = Status(null);
            data.gold = Txt(null);
            data.possessCount = Txt(null);
            data.memberName = Txt(null);
            data.talkEvent2 = UI<TalkEvent2>("TalkEvent", null);
            GameObject entry = Asset("Mercenary", typeof(RectTransform), typeof(ChiceMercenarys));
            UI("Image", entry.transform, typeof(Image));
            Txt(entry.transform);
            list = UI<AddContents>("Contents", null);
            list.sprite = Sprites(12, "Member");
            list.mercenary = entry.GetComponent<ChiceMercenarys>();
            list.choiceData = data;
        });
        PlayerLoop.Frame();
        return (data, list);
    }

    /// <summary>
    /// Replaces the owned members with one per tuple, nameNumber being the position: Members((0,
    /// 1), (1, 5)) gives types 0 and 1 at levels 1 and 5 with names 0 and 1.
    /// </summary>
    static void Members(params (int type, int level)[] members)
    {
        UserData._instence.customerData.msData.Clear();
        for (int i = 0; i < members.Length; i++)
            UserData._instence.customerData.msData.Add(new MercenaryData { msCount = members[i].type, msLevel = members[i].level, nameNumber = i });
    }

    /// <summary>
    /// Matches on the entry's private num field; First throws if no entry carries that number.
    /// </summary>
    static ChiceMercenarys Entry(AddContents list, int num)
    {
        return list.GetComponentsInChildren<ChiceMercenarys>().First(m => (int)Get(m, "num") == num);
    }

    /// <summary>Boots, loads slot 0 with the story seen, the mission of city 3 picked (kind 3).</summary>
    void Slot()
    {
        Boot();
        LoadSlot(0);
        SeenStory();
        UserData._instence.worldDatas[3].missionNumber = 3;
        GameInfo._instence.city = 3;
        GameInfo._instence.missionInfo[0] = 3;
    }

    // ---- J13 ----

    [Fact]
    public void LeaderPickSeatsTwoLeadersLevelsOneUpAndGoesOn()
    {
        Slot();
        // Leader 2 is owned as well; cmData[0] starts at level 1, as the gold test below checks.
        UserData._instence.customerData.cmData[2].cmCount = 1;
        ChoiceData data = LeaderPick();

        // Leader 2 is tapped before leader 0 and the seats fill in tap order, {2, 0}; the panel
        // then shows the last tapped leader, whose next level costs 105.
        Tap(data.transform.GetChild(3 + 2).GetComponent<Choice>());
        Tap(data.transform.GetChild(3 + 0).GetComponent<Choice>());
        Assert.Equal(new[] { 2, 0 }, GameInfo._instence.attendLeader);
        Assert.Equal("Mark", data.leaderName.text);
        Assert.Equal("105", data.cmLv_NeedGold.text);

        // Levelling leader 0 from 1 to 2 raises the shown cost from 105 to 120.
        data.LevelUp();
        Assert.Equal("120", data.cmLv_NeedGold.text);
        // PlayGame takes the next scene's name; afterwards the game info holds 2 for hoidMercenary
        // and that scene name.
        data.PlayGame("ChoiceMercenary");
        Assert.Equal(2, GameInfo._instence.hoidMercenary);
        Assert.Equal("ChoiceMercenary", GameInfo._instence.sceneName);
        // Clearing and reloading slot 0 proves the level and the spent gold were saved: 300 - 105
        // = 195.
        UserData._instence.Clear();
        LoadSlot(0);
        Assert.Equal(2, UserData._instence.customerData.cmData[0].cmLevel);
        Assert.Equal(300 - 105, UserData._instence.customerData.gold);
    }

    [Fact]
    public void LeaderAlreadyPickedIsUnseatedAndUsedLeaderIsIgnored()
    {
        Slot();
        // Leaders 2 and 4 are owned, but 4 is flagged as in use.
        UserData._instence.customerData.cmData[2].cmCount = 1;
        UserData._instence.customerData.cmData[4].cmCount = 1;
        UserData._instence.customerData.cmData[4].use = true;
        ChoiceData data = LeaderPick();

        // Tapping the in-use leader seats nobody; instead its second text (child 3, after
        // portrait, mark and first text) is shown fully opaque.
        Tap(data.transform.GetChild(3 + 4).GetComponent<Choice>());
        Assert.Equal(new[] { -1, -1 }, GameInfo._instence.attendLeader);
        Text onMission = data.transform.GetChild(3 + 4).GetChild(3).GetComponent<Text>();
        Assert.True(onMission.gameObject.activeSelf);
        Assert.Equal(1f, onMission.color.a);
        // Tap 0, tap 2, tap 0 again: the second tap on 0 unseats it, leaving {2, -1} and a seated
        // count of 1 while the status panel stays open.
        Tap(data.transform.GetChild(3 + 0).GetComponent<Choice>());
        Tap(data.transform.GetChild(3 + 2).GetComponent<Choice>());
        Tap(data.transform.GetChild(3 + 0).GetComponent<Choice>());
        Assert.Equal(new[] { 2, -1 }, GameInfo._instence.attendLeader);
        Assert.Equal(1, GameInfo._instence.cmCount);
        Assert.True(data.unitStatus.activeSelf);
    }

    [Fact]
    public void LevelUpWithoutEnoughGoldChangesNothing()
    {
        Slot();
        // 104 is one gold short of the 105 a level-1 leader costs, so LevelUp must leave both
        // level and gold unchanged.
        UserData._instence.customerData.gold = 104;
        ChoiceData data = LeaderPick();
        // Child 3 is leader 0, the first after the three decorations.
        Tap(data.transform.GetChild(3).GetComponent<Choice>());
        data.LevelUp();
        Assert.Equal(1, UserData._instence.customerData.cmData[0].cmLevel);
        Assert.Equal(104, UserData._instence.customerData.gold);
    }

    // ---- J14 ----

    [Fact]
    public void TroopPickListsMembersByLevelSelectsAndGoesToBattle()
    {
        Slot();
        // Three members at levels 1, 5 and 3, with two seats allowed.
        Members((0, 1), (1, 5), (2, 3));
        GameInfo._instence.hoidMercenary = 2;
        var (data, list) = TroopPick();

        // Entries come out highest level first, each showing its level in child 1: levels 1, 5, 3
        // read "5", "3", "1".
        Assert.Equal(new[] { "5", "3", "1" }, list.GetComponentsInChildren<ChiceMercenarys>().Select(m => m.transform.GetChild(1).GetComponent<Text>().text));
        // Member 1 takes the first seat with type and num both 1; member 2 fills the second, so
        // the count reads (2/2).
        Tap(Entry(list, 1));
        Tap(Entry(list, 2));
        Assert.Equal((1, 1, true), (GameInfo._instence.mercenaryChoiceinfo[0].type, GameInfo._instence.mercenaryChoiceinfo[0].num, GameInfo._instence.mercenaryChoiceinfo[0].life));
        Assert.Equal("(2/2)", data.possessCount.text);
        // Tapping member 2 again frees its seat (life false) and drops the seated count to 1.
        Tap(Entry(list, 2));
        Assert.False(GameInfo._instence.mercenaryChoiceinfo[1].life);
        Assert.Equal(1, GameInfo._instence.msCount);

        // One frame is stepped after PlayGame before the active scene is read.
        data.PlayGame();
        PlayerLoop.Frame();
        Assert.Equal("SubMission", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TroopPickGoesToTheStoryBeforeTheTenthMainMission()
    {
        Slot();
        // With event 23 unseen, ten missions counted and city 3's mission number at 1, PlayGame
        // sends the player to the event scene instead of the battle.
        UserData._instence.eventScene[23].event_Scene = false;
        UserData._instence.customerData.missionCount = 10;
        UserData._instence.worldDatas[3].missionNumber = 1;
        var (data, _) = TroopPick();
        data.PlayGame();
        Assert.Equal("EventScene", GameInfo._instence.sceneName);
    }

    [Fact]
    public void SeventhTroopFindsNoSeat()
    {
        Slot();
        // Seven level-1 members of types 0 to 5 and then 0 again, with six seats held.
        Members(Enumerable.Range(0, 7).Select(i => (i % 6, 1)).ToArray());
        GameInfo._instence.hoidMercenary = 6;
        var (data, list) = TroopPick();
        // All seven are tapped; the seventh finds every seat taken, so num 6 is in no seat and the
        // count stays (6/6).
        for (int i = 0; i < 7; i++) Tap(Entry(list, i));
        Assert.Equal(6, GameInfo._instence.msCount);
        Assert.DoesNotContain(GameInfo._instence.mercenaryChoiceinfo, m => m.num == 6);
        Assert.Equal("(6/6)", data.possessCount.text);
    }

    [Fact]
    public void UnpickingAnEarlierTroopKeepsTheLatestOnThePanel()
    {
        Slot();
        Members((0, 1), (1, 1));
        GameInfo._instence.hoidMercenary = 2;
        var (data, list) = TroopPick();
        // Pick 0, pick 1, unpick 0: the panel keeps showing member 1, the latest pick; unpicking 1
        // too leaves nobody seated and hides the panel.
        Tap(Entry(list, 0));
        Tap(Entry(list, 1));
        Tap(Entry(list, 0));
        Assert.Equal(LanguageManager._instence.GetNames(1, 1), data.memberName.text);
        Tap(Entry(list, 1));
        Assert.False(data.unitStatus.activeSelf);
    }

    // ---- J15 ----

    [Fact]
    public void RostersShowLeadersAndMembersAndLevelALeaderUp()
    {
        Slot();
        // Leader 3 owned at level 9 with 600 gold; its next level costs 505, leaving 95.
        UserData._instence.customerData.cmData[3].cmCount = 1;
        UserData._instence.customerData.cmData[3].cmLevel = 9;
        UserData._instence.customerData.gold = 600;
        Members((0, 1), (3, 4));
        OwnSqud leaders = null;
        ContentMember members = null;
        PlayerLoop.Load(() =>
        {
            // Unlike the pick screen there are no decorations, so leader i is child i, and a
            // single mark follows the six leaders.
            leaders = UI<OwnSqud>("OwnSqud", null);
            for (int i = 0; i < 6; i++)
            {
                OwnChoiceLeader c = UI<OwnChoiceLeader>("Leader" + i, leaders.transform);
                c.num = i;
                UI("Portrait", c.transform, typeof(Image));
                Txt(c.transform);
                Txt(c.transform);
            }
            UI("Mark", leaders.transform, typeof(Image));
            leaders.unitStatus = Status(null);
            leaders.gold = Txt(null);
            leaders.cmLv_NeedGold = Txt(null);
            leaders.leaderName = Txt(null);

            OwnSqudMember panel = UI<OwnSqudMember>("OwnSqudMember", null);
            UI("Mark", panel.transform, typeof(Image));
            panel.unitStatus = Status(null);
            panel.memberName = Txt(null);
            GameObject slot = Asset("Member", typeof(RectTransform), typeof(Image), typeof(OwnChoiceMember));
            UI("Portrait", slot.transform, typeof(Image));
            Txt(slot.transform);
            Txt(slot.transform);
            members = UI<ContentMember>("Contents", null);
            members.sprite = Sprites(13, "Member");
            members.mercenary = slot.GetComponent<OwnChoiceMember>();
            members.choiceData = panel;
            members.possessCount = Txt(null);
        });
        PlayerLoop.Frame();

        // Child 3 is leader 3.
        Tap(leaders.transform.GetChild(3).GetComponent<OwnChoiceLeader>());
        Assert.Equal("Suzy", leaders.leaderName.text);
        Assert.Equal("505", leaders.cmLv_NeedGold.text);
        leaders.LevelUp();
        // Levelling 9 to 10 spends 505 of 600 gold, shown as "Gold : 95", and the Steam
        // achievement CI_LEVEL then reads as unlocked.
        Assert.Equal(10, UserData._instence.customerData.cmData[3].cmLevel);
        Assert.Equal("Gold : 95", leaders.gold.text);
        SteamUserStats.GetAchievement("CI_LEVEL", out bool officer);
        Assert.True(officer);

        // Two owned members against 18 slots.
        Assert.Equal("2/18", members.possessCount.text);
        // haveChar skips the empty slots; the first tap on member 0 opens its panel and a second
        // tap closes it.
        OwnChoiceMember first = members.GetComponentsInChildren<OwnChoiceMember>().First(m => m.haveChar && m.num == 0);
        Tap(first);
        Assert.True(members.choiceData.unitStatus.activeSelf);
        Assert.Equal(LanguageManager._instence.GetNames(0, 0), members.choiceData.memberName.text);
        Tap(first);
        Assert.False(members.choiceData.unitStatus.activeSelf);

        // More members than slots: the list grows to hold them all when it is shown again.
        Members(Enumerable.Range(0, 20).Select(i => (i % 6, 1)).ToArray());
        members.gameObject.SetActive(false);
        members.gameObject.SetActive(true);
        // The count may exceed the capacity, as 20/18 here.
        Assert.Equal("20/18", members.possessCount.text);
        Assert.Equal(20, members.GetComponentsInChildren<OwnChoiceMember>().Count(m => m.haveChar));
    }

    // ---- J16 ----

    [Fact]
    public void ShopStocksSelectsSellsAMemberAndRollsTheNextStock()
    {
        Slot();
        Shop shop = Shop();
        // A fresh shop starts with renewal off and ten stock slots, the first two at level 1 and
        // the other eight at level 2.
        Assert.False(UserData._instence.customerData.renewal);
        Assert.Equal(new[] { 1, 1, 2, 2, 2, 2, 2, 2, 2, 2 }, UserData._instence.customerData.shopData.Select(s => s.level));

        // Slot 2, a level-2 member, costs 25; buying it takes 300 down to 275 and marks the entry
        // bought.
        Tap(Product(shop, 2));
        Assert.Equal("25", shop.priceText.text);
        shop.PurChase();
        Assert.True(Product(shop, 2).GetBuy());
        Assert.Equal("Gold : 275", shop.myGold.text);
        // The bought type is read before reloading, to check that the saved member has that type
        // at level 2.
        int type = UserData._instence.customerData.shopData[2].type;
        UserData._instence.Clear();
        LoadSlot(0);
        Assert.Equal((type, 2), (UserData._instence.customerData.msData[0].msCount, UserData._instence.customerData.msData[0].msLevel));
        Assert.Equal(275, UserData._instence.customerData.gold);
        Assert.True(UserData._instence.customerData.shopData[2].soldOut);

        // Restocking clears the sold mark both on screen and in the saved slot.
        shop.ReSetStore();
        Assert.False(Product(shop, 2).GetBuy());
        UserData._instence.Clear();
        LoadSlot(0);
        Assert.False(UserData._instence.customerData.shopData[2].soldOut);

        // A stock rolled for a level-10 leader prices its last slots above the 100 gold left: no notification.
        UserData._instence.customerData.cmData[0].cmLevel = 10;
        UserData._instence.customerData.gold = 100;
        shop.ReSetStore();
        Tap(Product(shop, 0));
        shop.PurChase();
        Assert.False(shop.notification.activeSelf);
    }

    [Fact]
    public void ShopRefusesAMemberWithoutEnoughGoldOrRoom()
    {
        Slot();
        // 24 gold is one short of slot 2's 25, so the buy shows the refusal message and neither
        // members nor gold change.
        UserData._instence.customerData.gold = 24;
        Shop shop = Shop();
        Tap(Product(shop, 2));
        shop.PurChase();
        Assert.True(shop.notBuyMessage.gameObject.activeSelf);
        Assert.Empty(UserData._instence.customerData.msData);
        Assert.Equal(24, UserData._instence.customerData.gold);

        // Tried again, the member still costs its own price (two of its kind owned: 30), not the last slot's (25).
        CustomerData c = UserData._instence.customerData;
        // Slots 3 to 8 are searched for a type unlike slot 9's, so the two prices cannot be
        // confused.
        int slot = Enumerable.Range(3, 6).First(i => c.shopData[i].type != c.shopData[9].type);
        // Two of that type are already owned; with 27 gold, under its 30, both attempts are
        // refused and count and gold stay (2, 27).
        Members((c.shopData[slot].type, 1), (c.shopData[slot].type, 1));
        c.gold = 27;
        Tap(Product(shop, slot));
        Assert.Equal("30", shop.priceText.text);
        shop.PurChase();
        shop.PurChase();
        Assert.Equal((2, 27), (c.msData.Count, c.gold));

        // With as many members as the one leader holds (2 x 3), even a free one is refused.
        Members(Enumerable.Range(0, 6).Select(i => (i % 6, 1)).ToArray());
        // Slot 0 is tapped for the refused buy, and the member count stays at 6.
        Tap(Product(shop, 0));
        shop.PurChase();
        Assert.Equal(6, c.msData.Count);
    }

    [Fact]
    public void ANewStockShowsTheNewMembersGreyWhenSold()
    {
        Slot();
        Shop shop = Shop();
        // Types are kept from before the restock so a slot whose type changed can be found among
        // slots 2 to 9.
        int[] before = UserData._instence.customerData.shopData.Select(s => s.type).ToArray();
        shop.ReSetStore();
        int slot = Enumerable.Range(2, 8).First(i => UserData._instence.customerData.shopData[i].type != before[i]);
        // The shop is toggled off and on before the tap; after the buy the entry's portrait is the
        // grey sprite that gratSprite holds at the new type's index.
        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Tap(Product(shop, slot));
        shop.PurChase();
        Assert.Same(shop.gratSprite[UserData._instence.customerData.shopData[slot].type], Product(shop, slot).transform.GetChild(0).GetComponent<Image>().sprite);
    }
}
