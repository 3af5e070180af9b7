/*
 * Covers the story layer: typed dialogue in TalkSystem and its ChatSystem panels, the scripted
 * cutscenes (ending, alien, intro), story events on the world map and in battle, the bad ending's
 * reset, and the tutorial scene. Each scene is assembled in code inside PlayerLoop.Load and time
 * is driven by explicit frame counts or Seconds, so every assertion depends on how far time has
 * been stepped. Talk starts a conversation in the order the story objects use: event texts,
 * segment bounds, then activation. Saved state is checked by loading a fresh UserData from slot 0
 * rather than reading the singleton.
 */
using System.Linq;
using Steamworks;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

public class StoryTests : GameTest
{
    /// <summary>
    /// Panel i is child i of the talk box; the tests read panel 0 and panel 1 as consecutive
    /// speakers.
    /// </summary>
    static ChatSystem Panel(TalkSystem talk, int i) { return talk.transform.GetChild(i).GetComponent<ChatSystem>(); }

    /// <summary>
    /// The speaker's portrait is the image on the panel's child 0, compared by sprite name.
    /// </summary>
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
        // Event 2 with bounds { -1, 2 }; after three frames the first panel holds three
        // characters, one typed per frame.
        TalkSystem talk = Talk(2, new[] { -1, 2 });
        PlayerLoop.Frames(3);
        ChatSystem first = Panel(talk, 0);
        Assert.Equal(("Ene", "Rea", "Face2"), (first.GetTalkText().text, first.GetNameText().text, Face(first)));

        // Sixty frames finish the line; NextButton then brings up the second panel, which after
        // another sixty holds the other speaker's answer.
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
        // Five frames in the line is still typing, and SkipButton ends the whole conversation at
        // once.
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
    [InlineData(typeof(Text_Event26), 26, 13, "Mark", "Face1", "그래")]
    [InlineData(typeof(Text_Event28), 28, 0, "Rea", "Face2", "더 이상")]
    public void J27_OlderEventScriptShowsItsLineWithItsSpeaker(System.Type script, int eventNumber, int line, string name, string face, string words)
    {
        Boot();
        // Bounds { line - 1, line } select just that line, and one frame per character of the
        // expected words types it out in full.
        TalkSystem talk = Talk(eventNumber, new[] { line - 1, line }, script);
        PlayerLoop.Frames(words.Length);
        ChatSystem panel = Panel(talk, 0);
        Assert.Equal((words, name, face), (panel.GetTalkText().text, panel.GetNameText().text, Face(panel)));
    }

    static FadeOut MakeFade()
    {
        // One second per fade.
        FadeOut fade = new GameObject("Fade", typeof(Image), typeof(FadeOut)).GetComponent<FadeOut>();
        fade.fadeTime = 1f;
        return fade;
    }

    // The world map's (and a battle's) story object, and the tutorial hand over a city button.
    static TalkEvent2 MakeStory()
    {
        TalkEvent2 story = null;
        PlayerLoop.Load(() =>
        {
            story = Dialogue();
            // The tutorial hand's only target is a city button, under which the story test later
            // finds the hand.
            new GameObject("TutoHand").AddComponent<TutoHand>().tutoObj = new[] { new GameObject("CityButton").transform };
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
            // The dialogue box is built under the scene object; the ship and the four stage sets
            // start hidden, and the six leaders are hidden children of set 0's Leaders group.
            scene = new GameObject("Event").AddComponent<Talk_Event3>();
            scene.talkSystem = MakeTalk(scene.transform);
            scene.fadeOut = MakeFade();
            scene.airShip = Hidden(null, "AirShip").AddComponent<Ailien>();
            scene.airShip.ailienRea = new GameObject("AlienRea", typeof(Animator));
            scene.eventObj = Enumerable.Range(0, 4).Select(i => Hidden(null, "Set" + i)).ToArray();
            GameObject leaders = Child(scene.eventObj[0], "Leaders");
            for (int i = 0; i < 6; i++) Hidden(leaders, "Leader" + i);
        });
        return scene;
    }

    [Fact]
    public void J28_EndingPlaysBothPagesPostsTheCampaignScoreAndReturnsToMain()
    {
        Boot();
        // Mission kind 2 with 17 days counted: the ending runs, and the score uploaded is the day
        // count, 17.
        Singleton<GameInfo>._instence.missionInfo[0] = 2;
        Singleton<UserData>._instence.customerData.dayCount = 17;
        Talk_Event3 scene = MakeEventScene();
        // After 2.1 seconds set 1 is shown; skipping and waiting 2 seconds brings up set 2, with
        // the headquarters speaker on panel 1.
        Seconds(2.1f);
        Assert.True(scene.eventObj[1].activeSelf);
        scene.talkSystem.SkipButton();
        Seconds(2f);
        ChatSystem hq = Panel(scene.talkSystem, 1);
        Assert.True(scene.eventObj[2].activeSelf);
        Assert.Equal(("Headquarters", "Face0"), (hq.GetNameText().text, Face(hq)));

        // The second skip runs inside Log to capture the upload line; set 3 then shows, CI_CLEAR
        // reads as unlocked, and six seconds later the loading scene is headed for Main.
        string log = Log(() =>
        {
            scene.talkSystem.SkipButton();
            PlayerLoop.Frames(2);
        });
        Assert.True(scene.eventObj[3].activeSelf);
        Assert.Contains("Campaign Rank Score 17 Upload Success", log);
        Assert.True(SteamUserStats.GetAchievement("CI_CLEAR", out bool clear) && clear);
        Seconds(6f);
        Assert.Equal(("Loading", "Main"), (SceneManager.GetActiveScene().name, Singleton<GameInfo>._instence.sceneName));
    }

    [Fact]
    public void J28_BeforeTheLastBaseTheAlienTalksThenHerShipLeadsToTheStage()
    {
        Boot();
        // Mission kind 1 with leader 2 in the first seat, so leader 2 is the one shown in set 0's
        // Leaders group (child 0, then child 2).
        Singleton<GameInfo>._instence.missionInfo[0] = 1;
        Singleton<GameInfo>._instence.attendLeader[0] = 2;
        Talk_Event3 scene = MakeEventScene();
        Seconds(2.1f);
        Assert.True(scene.eventObj[0].transform.GetChild(0).GetChild(2).gameObject.activeSelf);
        // Skipping hides the talk box, shows the ship and sets the alien's AilienRea animator
        // integer to 1.
        scene.talkSystem.SkipButton();
        PlayerLoop.Frames(2);
        Assert.True(scene.airShip.gameObject.activeSelf);
        Assert.False(scene.talkSystem.gameObject.activeSelf);
        Assert.Equal(1, scene.airShip.ailienRea.GetComponent<Animator>().GetInteger("AilienRea"));

        // Invoking SetAni on the ship by message leads to the Stage scene within five seconds.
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
            // Crash is child 0 and shown; Office is child 1 and hidden, as is Rea, until the first
            // skip and five seconds pass.
            Child(intro.gameObject, "Crash");
            Hidden(intro.gameObject, "Office");
            intro.mark = new GameObject("Mark", typeof(Animator));
            intro.rea = Hidden(null, "Rea");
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
        // Two frames after building, the talk box is open; one skip and one frame close it and
        // deactivate the story.
        PlayerLoop.Frames(2);
        Assert.True(story.talkSystem.gameObject.activeSelf);
        story.talkSystem.SkipButton();
        PlayerLoop.Frame();
        Assert.False(story.gameObject.activeSelf);
        Assert.Equal("CityButton", SingletonOBJ<TutoHand>._instence.transform.parent.name);
        // A fresh UserData reads slot 0's events back, so this checks that event 1 was saved as
        // seen.
        UserData saved = new UserData();
        saved.LoadEvent(0);
        Assert.True(saved.eventScene[1].event_Scene);

        // Asking for event 2 reports it unavailable and the story stays hidden.
        story.SetEvent(2);
        Assert.False(story.GetEvent());
        Assert.False(story.gameObject.activeSelf);
    }

    [Fact]
    public void J28_BattleStoryByMissionCountPlaysThenTheSquadStarts()
    {
        Boot();
        // Event 1 is already seen, one mission counted and mission kind 1, so the battle story
        // plays and event 29 is marked seen as it starts.
        Singleton<UserData>._instence.eventScene[1].event_Scene = true;
        Singleton<UserData>._instence.customerData.missionCount = 1;
        Singleton<GameInfo>._instence.missionInfo[0] = 1;
        TalkEvent2 story = MakeStory();
        // The leader is registered with the unit manager; its playGame flag stays false until the
        // talk ends.
        NewCharaterBase leader = Asset<NewCharaterBase>("Leader");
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
        // Slot 0's saved day and progress are set so that their clearing can be checked
        // afterwards.
        Singleton<UserData>._instence.customerData.dayCount = 9;
        Singleton<UserData>._instence.saveData.loadDay[0] = "2026-12-13";
        Singleton<UserData>._instence.saveData.loadProgress[0] = 40;
        TalkEvent2 story = MakeStory();
        PlayerLoop.Frame();
        // Event 27 with bounds {-1, 6, 9}; the first skip moves to the second segment, where the
        // ending image shows.
        story.SetEvents(27, new[] { -1, 6, 9 }, 0.5f);
        Seconds(0.6f);
        story.talkSystem.SkipButton();
        Seconds(0.6f);
        ChatSystem page = Panel(story.talkSystem, 1);
        Assert.True(story.EndingImage.activeSelf);
        Assert.Equal(("Rea", "Face2"), (page.GetNameText().text, Face(page)));

        // The final skip resets slot 0: a fresh load finds event 26 unseen, a different day count,
        // an empty day string and progress 0, and the game restarts at the intro scene.
        story.talkSystem.SkipButton();
        PlayerLoop.Frame();
        UserData saved = new UserData();
        saved.LoadEvent(0);
        saved.LoadCustom(0);
        saved.LoadEtc();
        Assert.False(saved.eventScene[26].event_Scene);
        Assert.NotEqual(9, saved.customerData.dayCount);
        Assert.Equal(("", 0), (saved.saveData.loadDay[0], saved.saveData.loadProgress[0]));
        Assert.Equal(("Loading", "IntroScene"), (SceneManager.GetActiveScene().name, Singleton<GameInfo>._instence.sceneName));
    }

    // ---- The tutorial scene: a battle scene (squad, pools, camera, pause menu) with the tutorial's own objects ----

    sealed class TutorialScene
    {
        /// <summary>
        /// All of these are filled by MakeTutorial and read by the tests after the scene is built.
        /// </summary>
        public TutorialAction action;
        public Tutorial tutorial;
        public Player mark;
        public Rea rea;
        public BigGoldBar gold;
        public Portal portal;
        public TutoBox[] boxes;

        /// <summary>
        /// Null while the bubble is hidden, which tells a hidden bubble apart from one with empty
        /// text.
        /// </summary>
        public string Message { get { return tutorial.tutoObj.gameObject.activeSelf ? tutorial.tutoText.text : null; } }

        /// <summary>
        /// Sends the box's stay trigger with the given unit's collider; First throws for a number
        /// not among the boxes built below.
        /// </summary>
        public void Box(int num, Component by) { boxes.First(b => b.num == num).SendMessage("OnTriggerStay2D", by.GetComponent<Collider2D>()); }
    }

    static TutorialScene MakeTutorial()
    {
        TutorialScene t = new TutorialScene();
        PlayerLoop.Load(() =>
        {
            CameraMove cameraMove = MainCamera(null);
            cameraMove.enabled = false;
            DamageTextPool texts = HpCanvas();
            Transform hpCanvas = texts.transform.parent;
            GunLocker gunLocker = Guns();
            SkilleZip skilleZip = Skills(Splinters(null));
            GameObject canvas = UI("Canvas", null);
            PlayersManager squad = Squad(new GameObject("PlayersManager"), canvas, texts, gunLocker, skilleZip, Lives(hpCanvas), cameraMove);
            // The leader is the first child of the squad's first child.
            t.mark = squad.transform.GetChild(0).GetChild(0).GetComponent<Player>();
            CreateEnemy createEnemy = Enemies(hpCanvas, gunLocker, skilleZip, 1);

            // Rea stands at x = 1, follows the leader, and gets unit data built from the rifleman
            // entry, set into her private unitData field.
            t.rea = Unit<Rea>(new GameObject("Rea"), CharacterType.RIFLEMAN, "Untagged", "Player");
            t.rea.transform.position = new Vector3(1f, 0f);
            t.rea.player = t.mark;
            UnitData reaData = new UnitData();
            reaData.SetData(Singleton<DataManager>._instence.unitDatas[(int)CharacterType.RIFLEMAN]);
            Inspector.Set(t.rea, "unitData", reaData);

            t.tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
            Child(t.tutorial.gameObject, "TutorialText", typeof(TutorialText));
            // The bubble starts hidden; its Text child carries what Message reads.
            t.tutorial.tutoObj = Hidden(null, "Bubble").transform;
            t.tutorial.tutoText = Child(t.tutorial.tutoObj.gameObject, "Text", typeof(Text)).GetComponent<Text>();

            t.action = new GameObject("TutorialAction").AddComponent<TutorialAction>();
            // The rescue manager is activated and supplies the gold bar and the portal, which is
            // moved to x = 30.
            RescueManager rescue = Rescue(canvas, squad);
            rescue.gameObject.SetActive(true);
            t.gold = rescue.bigGold;
            t.portal = rescue.portal;
            t.portal.transform.position = new Vector3(30f, 0f);
            t.tutorial.rescueManager = rescue;

            TutorialPlay play = new GameObject("TutorialPlay").AddComponent<TutorialPlay>();
            play.rescueManager = rescue;
            play.bigGoldBar = t.gold;
            play.createEnemy = createEnemy;

            t.action.tutorial = t.tutorial;
            t.action.tutorialPlay = play;
            t.action.portal = t.portal;
            t.action.rescueManager = rescue;
            t.action.bigGold = t.gold;
            t.action.fade = MakeFade();
            t.action.player = t.mark;
            t.action.rea = t.rea;
            t.action.rescueWall = new GameObject("RescueWall");
            t.action.pCInput = squad.pCInput;
            // Both private arrays are set empty.
            Inspector.Set(t.action, "attribute", new Transform[0]);
            Inspector.Set(t.action, "schanze", new Transform[0]);
            // Eight boxes numbered 5 to 14, skipping 11 and 12; tagName is the leader's name,
            // which is why Rea in box 5 does not advance the second test.
            t.boxes = new[] { 5, 6, 7, 8, 9, 10, 13, 14 }.Select(n =>
            {
                TutoBox box = new GameObject("TutoBox" + n, typeof(BoxCollider2D), typeof(TutoBox)).GetComponent<TutoBox>();
                box.tagName = t.mark.name;
                box.num = n;
                return box;
            }).ToArray();
        });
        return t;
    }

    static string[] TutoMessages()
    {
        // The English tutorial messages, indexed by step in the assertions.
        return JsonUtility.FromJson<TutorialData>(((TextAsset)Resources.Load("Data/Tutorial_EN")).text).tuto_Message;
    }

    [Fact]
    public void J29_TutorialRunsFromTheDownedLeaderToTheWorldMap()
    {
        Boot();
        string[] say = TutoMessages();
        TutorialScene t = MakeTutorial();
        // One step: trigger the box with the leader, step a frame and return the bubble text.
        string At(int box) { t.Box(box, t.mark); PlayerLoop.Frame(); return t.Message; }
        PlayerLoop.Frames(3);
        // The leader starts downed, with message 0 shown and a help arrow present.
        Assert.True(t.mark.GetDie());
        Assert.Equal(say[0], t.Message);
        Assert.NotNull(Object.FindObjectOfType<HelpArrow>());
        UnitBase enemy = Singleton<UnitManager>._instence.enemys.Single();
        // The single enemy's HP is its data maxHp times 21/20, compared to three decimals.
        Assert.Equal((float)Get(Singleton<DataManager>._instence.unitDatas[(int)CharacterType.E_RIFLEMAN], "maxHp") * 21f / 20f, enemy.HP, 3);

        LifeZone zone = Object.FindObjectOfType<LifeZone>();
        // Rea and the life zone each receive the other's enter trigger; waiting the revive time
        // plus 4.6 seconds, in 0.1-second steps, revives the leader and brings message 4.
        zone.SendMessage("OnTriggerEnter2D", t.rea.BCol());
        t.rea.SendMessage("OnTriggerEnter2D", zone.GetComponent<Collider2D>());
        Seconds(t.mark.GetReviveTime() + 4.6f, 0.1f);
        Assert.False(t.mark.GetDie());
        Assert.Equal(say[4], t.Message);
        // Boxes 5 to 8 give messages 5 to 8 in order; after 10.8 more seconds boxes 9 and 10 give
        // 13 and 14.
        Assert.Equal(say.Skip(5).Take(4), new[] { 5, 6, 7, 8 }.Select(At));
        Seconds(10.8f, 0.1f);
        Assert.Equal(new[] { say[13], say[14] }, new[] { 9, 10 }.Select(At));

        // Standing on the rescued unit brings message 16 after 5.5 seconds, and 4.1 seconds later
        // boxes 13 and 14 give 19 and 20.
        t.mark.transform.position = Object.FindObjectOfType<RescuePlayer>().transform.position;
        Seconds(5.5f, 0.1f);
        Assert.Equal(say[16], t.Message);
        Seconds(4.1f, 0.1f);
        Assert.Equal(new[] { say[19], say[20] }, new[] { 13, 14 }.Select(At));

        // Touching the gold bar leads to message 22; entering the portal saves event 0 as seen and
        // reaches the world map within two seconds.
        t.gold.SendMessage("OnTriggerEnter2D", t.mark.BCol());
        Seconds(6.5f, 0.1f);
        Assert.Equal(say[22], t.Message);
        t.portal.SendMessage("OnTriggerEnter2D", t.mark.BCol());
        Seconds(2f, 0.1f);
        UserData saved = new UserData();
        saved.LoadEvent(0);
        Assert.True(saved.eventScene[0].event_Scene);
        Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J29_HealWaitsForReaAndAStepWaitsForTheLeaderAtItsBox()
    {
        Boot();
        string[] say = TutoMessages();
        TutorialScene t = MakeTutorial();
        PlayerLoop.Frames(3);
        LifeZone zone = Object.FindObjectOfType<LifeZone>();
        // Rea entering and leaving while the zone never sees her shows message 1 rather than
        // healing.
        t.rea.SendMessage("OnTriggerEnter2D", zone.GetComponent<Collider2D>());
        t.rea.SendMessage("OnTriggerExit2D", zone.GetComponent<Collider2D>());
        Assert.Equal(say[1], t.Message);

        // With both triggers sent the heal goes through as in the full run.
        zone.SendMessage("OnTriggerEnter2D", t.rea.BCol());
        t.rea.SendMessage("OnTriggerEnter2D", zone.GetComponent<Collider2D>());
        Seconds(t.mark.GetReviveTime() + 4.6f, 0.1f);
        Assert.Equal(say[4], t.Message);
        // Rea in box 5 changes nothing after ten frames; the leader there moves to message 5 and
        // box 5, the first in the array, is deactivated.
        t.Box(5, t.rea);
        PlayerLoop.Frames(10);
        Assert.Equal(say[4], t.Message);
        t.Box(5, t.mark);
        PlayerLoop.Frame();
        Assert.Equal(say[5], t.Message);
        Assert.False(t.boxes[0].gameObject.activeSelf);
    }
}
