using System.Linq;
using Steamworks;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
    // The dialogue box a story scene holds under its event object: two speaker panels (portrait, frame, name,
    // line, next mark), the typewriter with the event texts (and any older per-event scripts), a Skip button.
    static TalkSystem MakeTalk(Transform owner, params System.Type[] scripts)
    {
        GameObject box = new GameObject("TalkSystem");
        box.transform.SetParent(owner, false);
        box.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            GameObject panel = new GameObject("Chat" + i, typeof(Animator), typeof(ChatSystem));
            panel.transform.SetParent(box.transform, false);
            foreach (System.Type part in new[] { typeof(Image), typeof(Image), typeof(Text), typeof(Text), typeof(Button) })
                new GameObject(part.Name, part).transform.SetParent(panel.transform, false);
            panel.GetComponent<ChatSystem>().btn = panel.transform.GetChild(4).GetComponent<Button>();
            panel.SetActive(false);
        }
        TalkSystem talk = box.AddComponent<TalkSystem>();
        talk.humanImage = Enumerable.Range(0, 11).Select(i => new Sprite("Face" + i)).ToArray();
        GameObject texts = new GameObject("TextSave", new[] { typeof(Text_Event), typeof(TextSaveCotroller) }.Concat(scripts).ToArray());
        texts.transform.SetParent(owner, false);
        talk.textSaveCotroller = texts.GetComponent<TextSaveCotroller>();
        talk.skipButton = new GameObject("Skip", typeof(Button));
        talk.skipButton.transform.SetParent(owner, false);
        return talk;
    }

    static ChatSystem Panel(TalkSystem talk, int i) { return talk.transform.GetChild(i).GetComponent<ChatSystem>(); }

    static string Face(ChatSystem panel) { return panel.transform.GetChild(0).GetComponent<Image>().sprite.name; }

    // Starts a conversation as the story objects do: the event's texts, its segment bounds, then the box shown.
    static TalkSystem Talk(int eventNumber, int[] segments, params System.Type[] scripts)
    {
        TalkSystem talk = null;
        PlayerLoop.Load(() => talk = MakeTalk(new GameObject("Event").transform, scripts));
        PlayerLoop.Frame();
        talk.SetEventText(eventNumber);
        talk.SetTalkCount(segments);
        talk.gameObject.SetActive(true);
        return talk;
    }

    [Fact]
    public void J27_DialogueTypesEachLineWithItsSpeakerThenTheNextSpeakerAnswers()
    {
        Boot();
        TalkSystem talk = Talk(2, new[] { -1, 2 });
        PlayerLoop.Frames(3);
        ChatSystem first = Panel(talk, 0);
        Assert.Equal(("Ene", "Rea", "Face2"), (first.GetTalkText().text, first.GetNameText().text, Face(first)));

        PlayerLoop.Frames(60);
        Assert.Equal("Enemies are near. Let me show you how to fight.", first.GetTalkText().text);
        talk.NextButton();
        PlayerLoop.Frames(60);
        ChatSystem second = Panel(talk, 1);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(("Go ahead. I am listening.", "Mark", "Face1"), (second.GetTalkText().text, second.GetNameText().text, Face(second)));
    }

    [Fact]
    public void J27_SkipEndsTheConversationMidLine()
    {
        Boot();
        TalkSystem talk = Talk(2, new[] { -1, 2 });
        PlayerLoop.Frames(5);
        Assert.False(talk.GetTalkEnd());
        talk.SkipButton();
        Assert.True(talk.GetTalkEnd());
        Assert.True(talk.ChatEndCheck());
    }

    // The older per-event scripts on the typewriter take their event's place; each shows its line with the speaker
    // the portrait table knows.
    [Theory]
    [InlineData(typeof(Text_Event14), 14, 3, "Mark", "Face1", "어쨋거나")]
    [InlineData(typeof(Text_Event20), 20, 2, "Rea", "Face2", "적들은")]
    [InlineData(typeof(Text_Event24), 24, 10, "Alien Rea", "Face9", "정답이다")]
    [InlineData(typeof(Text_Event25), 25, 2, "Kate", "Face4", "결과를")]
    [InlineData(typeof(Text_Event26), 26, 11, "Mark", "Face1", "목적")]
    [InlineData(typeof(Text_Event28), 28, 0, "Rea", "Face2", "더 이상")]
    public void J27_OlderEventScriptShowsItsLineWithItsSpeaker(System.Type script, int eventNumber, int line, string name, string face, string words)
    {
        Boot();
        TalkSystem talk = Talk(eventNumber, new[] { line - 1, line }, script);
        PlayerLoop.Frames(words.Length);
        ChatSystem panel = Panel(talk, 0);
        Assert.Equal((words, name, face), (panel.GetTalkText().text, panel.GetNameText().text, Face(panel)));
    }

    static FadeOut MakeFade()
    {
        FadeOut fade = new GameObject("Fade", typeof(Image), typeof(FadeOut)).GetComponent<FadeOut>();
        fade.fadeTime = 1f;
        return fade;
    }

    static GameObject Hidden(string name, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.SetActive(false);
        return made;
    }

    // The world map's (and a battle's) story object: TalkEvent2 and its dialogue box, the gamepad cursor it
    // borrows, the tutorial hand over a city button.
    static TalkEvent2 MakeStory()
    {
        TalkEvent2 story = null;
        PlayerLoop.Load(() =>
        {
            JoyStick_UI joy = new GameObject("JoyStick", typeof(JoyStick_UI)).GetComponent<JoyStick_UI>();
            joy.transform.SetParent(new GameObject("Canvas").transform, false);
            new GameObject("TutoHand").AddComponent<TutoHand>().tutoObj = new[] { new GameObject("CityButton").transform };
            story = new GameObject("TalkEvent").AddComponent<TalkEvent2>();
            story.talkSystem = MakeTalk(story.transform);
            story.joyStick = joy;
            story.EndingImage = Hidden("EndingImage");
        });
        return story;
    }

    // The event scene: Talk_Event3 with its dialogue box, the fade, the alien ship and the four stage sets (the
    // first holds the six leaders).
    static Talk_Event3 MakeEventScene()
    {
        Talk_Event3 scene = null;
        PlayerLoop.Load(() =>
        {
            scene = new GameObject("Event").AddComponent<Talk_Event3>();
            scene.talkSystem = MakeTalk(scene.transform);
            scene.fadeOut = MakeFade();
            scene.airShip = Hidden("AirShip").AddComponent<Ailien>();
            scene.airShip.ailienRea = new GameObject("AlienRea", typeof(Animator));
            scene.eventObj = Enumerable.Range(0, 4).Select(i => Hidden("Set" + i)).ToArray();
            Transform leaders = new GameObject("Leaders").transform;
            leaders.SetParent(scene.eventObj[0].transform, false);
            for (int i = 0; i < 6; i++) Hidden("Leader" + i, leaders);
        });
        return scene;
    }

    static int CampaignScore()
    {
        int score = -1;
        var find = new CallResult<LeaderboardFindResult_t>();
        var download = new CallResult<LeaderboardScoresDownloaded_t>();
        find.Set(SteamUserStats.FindLeaderboard("Campaign Rank"), (board, failed) =>
            download.Set(SteamUserStats.DownloadLeaderboardEntries(board.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 1), (entries, failed2) =>
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(entries.m_hSteamLeaderboardEntries, 0, out LeaderboardEntry_t entry, null, 0);
                score = entry.m_nScore;
            }));
        SteamAPI.RunCallbacks();
        SteamAPI.RunCallbacks();
        return score;
    }

    static void Seconds(float s) { PlayerLoop.Frames((int)(s * 60) + 1); }

    [Fact]
    public void J28_EndingPlaysBothPagesPostsTheCampaignScoreAndReturnsToMain()
    {
        Boot();
        Singleton<GameInfo>._instence.missionInfo[0] = 2;
        Singleton<UserData>._instence.customerData.dayCount = 17;
        Talk_Event3 scene = MakeEventScene();
        Seconds(2.1f);
        Assert.True(scene.eventObj[1].activeSelf);
        scene.talkSystem.SkipButton();
        Seconds(2f);
        ChatSystem hq = Panel(scene.talkSystem, 1);
        Assert.True(scene.eventObj[2].activeSelf);
        Assert.Equal(("Headquarters", "Face0"), (hq.GetNameText().text, Face(hq)));

        scene.talkSystem.SkipButton();
        PlayerLoop.Frame();
        Assert.True(scene.eventObj[3].activeSelf);
        Assert.Equal(17, CampaignScore());
        Assert.True(SteamUserStats.GetAchievement("CI_CLEAR", out bool clear) && clear);
        Seconds(6f);
        Assert.Equal(("Loading", "Main"), (SceneManager.GetActiveScene().name, Singleton<GameInfo>._instence.sceneName));
    }

    [Fact]
    public void J28_BeforeTheLastBaseTheAlienTalksThenHerShipLeadsToTheStage()
    {
        Boot();
        Singleton<GameInfo>._instence.missionInfo[0] = 1;
        Singleton<GameInfo>._instence.attendLeader[0] = 2;
        Talk_Event3 scene = MakeEventScene();
        Seconds(2.1f);
        Assert.True(scene.eventObj[0].transform.GetChild(0).GetChild(2).gameObject.activeSelf);
        scene.talkSystem.SkipButton();
        PlayerLoop.Frames(2);
        Assert.True(scene.airShip.gameObject.activeSelf);
        Assert.False(scene.talkSystem.gameObject.activeSelf);
        Assert.Equal(1, scene.airShip.ailienRea.GetComponent<Animator>().GetInteger("AilienRea"));

        scene.airShip.gameObject.SendMessage("SetAni");
        Seconds(5f);
        Assert.Equal("Stage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J28_IntroCutsceneTalksChangesTheSceneThenGoesToTheTutorial()
    {
        Boot();
        TalkEvent intro = null;
        PlayerLoop.Load(() =>
        {
            intro = new GameObject("Opening").AddComponent<TalkEvent>();
            new GameObject("Crash").transform.SetParent(intro.transform, false);
            Hidden("Office", intro.transform);
            intro.mark = new GameObject("Mark", typeof(Animator));
            intro.rea = Hidden("Rea");
            intro.fadeOut = MakeFade();
            intro.talkSystem = MakeTalk(intro.transform);
        });
        Seconds(2.1f);
        intro.talkSystem.SkipButton();
        Seconds(5f);
        ChatSystem rea = Panel(intro.talkSystem, 1);
        Assert.True(intro.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(intro.rea.activeSelf);
        Assert.Equal(("Rea", "Face2"), (rea.GetNameText().text, Face(rea)));

        intro.talkSystem.SkipButton();
        Seconds(5f);
        Assert.Equal(("Loading", "Tutorial"), (SceneManager.GetActiveScene().name, Singleton<GameInfo>._instence.sceneName));
    }

    [Fact]
    public void J28_StoryEventPlaysOnceAndIsSavedAsSeen()
    {
        Boot();
        TalkEvent2 story = MakeStory();
        PlayerLoop.Frames(2);
        Assert.True(story.talkSystem.gameObject.activeSelf);
        story.talkSystem.SkipButton();
        PlayerLoop.Frame();
        Assert.False(story.gameObject.activeSelf);
        Assert.Equal("CityButton", SingletonOBJ<TutoHand>._instence.transform.parent.name);
        UserData saved = new UserData();
        saved.LoadEvent(0);
        Assert.True(saved.eventScene[1].event_Scene);

        story.SetEvent(2);
        Assert.False(story.GetEvent());
        Assert.False(story.gameObject.activeSelf);
    }

    [Fact]
    public void J28_BattleStoryByMissionCountPlaysThenTheSquadStarts()
    {
        Boot();
        Singleton<UserData>._instence.eventScene[1].event_Scene = true;
        Singleton<UserData>._instence.customerData.missionCount = 1;
        Singleton<GameInfo>._instence.missionInfo[0] = 1;
        TalkEvent2 story = MakeStory();
        NewCharaterBase leader = PlayerLoop.NewAsset("Leader", typeof(NewCharaterBase)).GetComponent<NewCharaterBase>();
        Singleton<UnitManager>._instence.character.Add(leader);
        PlayerLoop.Load(() => new GameObject("InGameEvent").AddComponent<InGameEvent>().talkEvent2 = story);
        Seconds(0.6f);
        Assert.True(story.talkSystem.gameObject.activeSelf);
        Assert.True(Singleton<UserData>._instence.eventScene[29].event_Scene);
        Assert.False(leader.playGame);
        story.talkSystem.SkipButton();
        PlayerLoop.Frame();
        Assert.True(leader.playGame);
    }

    [Fact]
    public void J28_BadEndingShowsTheEndingPageThenResetsTheSlotAndRestarts()
    {
        Boot();
        Singleton<UserData>._instence.eventScene[1].event_Scene = true;
        Singleton<UserData>._instence.customerData.dayCount = 9;
        TalkEvent2 story = MakeStory();
        PlayerLoop.Frame();
        story.SetEvents(27, new[] { -1, 6, 9 }, 0.5f);
        Seconds(0.6f);
        story.talkSystem.SkipButton();
        Seconds(0.6f);
        ChatSystem page = Panel(story.talkSystem, 1);
        Assert.True(story.EndingImage.activeSelf);
        Assert.Equal(("Rea", "Face2"), (page.GetNameText().text, Face(page)));

        story.talkSystem.SkipButton();
        PlayerLoop.Frame();
        UserData saved = new UserData();
        saved.LoadEvent(0);
        saved.LoadCustom(0);
        Assert.False(saved.eventScene[26].event_Scene);
        Assert.NotEqual(9, saved.customerData.dayCount);
        Assert.Equal(("Loading", "IntroScene"), (SceneManager.GetActiveScene().name, Singleton<GameInfo>._instence.sceneName));
    }
}
