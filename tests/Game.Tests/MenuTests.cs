/*
 * Covers the main menu's options, the save-slot screen, achievements, leaderboards, tips, the
 * enemy book and the battle pause menu. MainMenu, SlotScreen and PauseMenu build the objects a
 * scene would hold, with the names and child order the components look for, and Click finds a
 * button by name and invokes its onClick. Most tests boot, build, run one frame so the components
 * can set themselves up, then act. ReadBack clears UserData and runs InitDataSave again, so its
 * asserts see what reached the save folder rather than what is held in memory.
 */
using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

    static SaveData Save { get { return Singleton<UserData>._instence.saveData; } }

    static void Click(Component screen, string button)
    {
        // The true argument also finds buttons inside inactive panels, such as the closed option
        // panel; First throws when no button has the name.
        screen.GetComponentsInChildren<Button>(true).First(b => b.name == button).onClick.Invoke();
    }

    static bool Unlocked(string achievement)
    {
        SteamUserStats.GetAchievement(achievement, out bool achieved);
        return achieved;
    }

    // What the boot scene's Awake reads back from the save folder.
    static UserData ReadBack()
    {
        // Clearing first keeps anything left in memory from showing through what InitDataSave
        // reads.
        Singleton<UserData>._instence.Clear();
        Singleton<UserData>._instence.InitDataSave();
        return Singleton<UserData>._instence;
    }

    // The main menu as the "Main" scene holds it: the option panel (closed) with its buttons, toggles and sliders.
    static Menu MainMenu()
    {
        return Make<Menu>("Menu", menu =>
        {
            // Click and the toggle test find these children by name, so the names must stay as
            // written.
            menu.option = Child(menu.gameObject, "Option");
            foreach (string name in new[] { "Done", "LanguageLeftBtn", "LanguageRightBtn", "ControlLeftBtn", "ControlRightBtn" })
                Child(menu.option, name, typeof(Button));
            Child(menu.option, "window", typeof(Toggle));
            Child(menu.option, "full", typeof(Toggle));
            menu.text = Child(menu.option, "Language", typeof(Text)).GetComponent<Text>();
            menu.back = Child(menu.option, "BGM", typeof(Slider)).GetComponent<Slider>();
            menu.effect = Child(menu.option, "Effect", typeof(Slider)).GetComponent<Slider>();
            menu.showUI = Child(menu.option, "Control", typeof(Image)).GetComponent<Image>();
            menu.showButtonInfo = Child(menu.option, "ShowButtonInfo");
            menu.buttonInfo = Child(menu.option, "ButtonInfo");
            menu.joyStick = Child(menu.gameObject, "JoyStick");
            // Index 0 is the picture for control scheme 0 and index 1, Pad, for scheme 1.
            menu.ui_Image = new[] { new Sprite("Keyboard"), new Sprite("Pad") };
            Child(menu.gameObject, "CampaignBtn", typeof(Button));
            Child(menu.gameObject, "OptionBtn", typeof(Button));
            menu.showButtonInfo.SetActive(false);
            menu.joyStick.SetActive(false);
            menu.option.SetActive(false);
        });
    }

    // The save-slot screen: a title, then three slots with their new/day/progress texts and reset buttons.
    static LoadGame SlotScreen()
    {
        return Make<LoadGame>("LoadGame", load =>
        {
            // Title is child 0, so slot i is child i + 1; inside a slot New, Day and Progress are
            // children 0 to 2 and Reset is 3.
            Child(load.gameObject, "Title");
            load.resetButton = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Child(load.gameObject, "Slot" + i);
                foreach (string text in new[] { "New", "Day", "Progress" }) Child(slot, text, typeof(Text));
                load.resetButton[i] = Child(slot, "Reset", typeof(Button));
            }
            load.resetCheck = Child(load.gameObject, "ResetCheck");
            load.resetCheck.SetActive(false);
        });
    }

    static Text SlotText(LoadGame load, int slot, int text)
    {
        // E.g. slot 1, text 2 is child 2's third child, that slot's Progress text.
        return load.transform.GetChild(slot + 1).GetChild(text).GetComponent<Text>();
    }

    // A slot played before, written through the game's own save calls.
    static void PlayedSlot(int slot)
    {
        UserData data = Singleton<UserData>._instence;
        // Day and progress go into saveData and are written by SaveEtc; the event and customer
        // data go to the slot's files through SaveEvent and SaveCustom.
        data.saveData.loadDay[slot] = "25/03/14";
        data.saveData.loadProgress[slot] = 30;
        data.SaveEtc();
        data.eventScene[0].event_Scene = true;
        data.SaveEvent(slot);
        data.customerData.gold = 999;
        data.customerData.msData.Add(new MercenaryData { msCount = 3, msLevel = 2, nameNumber = 17, currentHp = 100f });
        data.customerData.shopData[4].nameNumber = 42;
        data.SaveCustom(slot);
    }

    // The battle's pause menu: the player (a unit with a full magazine), the GameUI canvas and the Exit that Escape drives.
    static GameUI PauseMenu(string exitName = "Menu")
    {
        GameUI ui = null;
        PlayerLoop.Load(() =>
        {
            Player player = BattleScene.Unit<Player>(new GameObject("Player"), CharacterType.MARK, "Player", "Player");
            // Disabled so the player runs no Update; it needs only its unit data and a full
            // magazine.
            player.enabled = false;
            UnitData data = Singleton<DataManager>._instence.unitDatas[0];
            Inspector.Set(player, "unitData", data);
            player.currentBullet = (int)Get(data, "maxBullet");
            ui = BattleScene.PauseMenu(UI("Canvas", null));
            Exit exit = new GameObject("Exit").AddComponent<Exit>();
            exit.gameUI = ui;
            // "Menu" makes the pause menu the exit target; any other name makes a hidden child of
            // that name, such as "Quit".
            exit.exit = exitName == "Menu" ? ui.menu : Hidden(ui.gameObject, exitName);
            ui.btns[0].onClick.AddListener(exit.OpenMenu);
        });
        // ui is set inside the Load callback, so it is filled only once Load has run it.
        return ui;
    }

    // J2
    [Fact]
    public void MainMenuOpensAndClosesTheOptionsAndStartsTheCampaign()
    {
        Boot();
        Menu menu = MainMenu();
        PlayerLoop.Frame();

        Click(menu, "OptionBtn");
        // After a frame the panel is open and CI_BGM unlocked; Done then closes it without a
        // frame.
        PlayerLoop.Frame();
        Assert.True(menu.option.activeSelf);
        Assert.True(Unlocked("CI_BGM"));
        Click(menu, "Done");
        Assert.False(menu.option.activeSelf);

        Click(menu, "CampaignBtn");
        PlayerLoop.Frame();
        Assert.Equal("Loading", ActiveScene);
        Assert.Equal("LoadGame", Singleton<GameInfo>._instence.sceneName);
    }

    [Fact]
    public void LanguageAndVolumeChosenInTheOptionsAreKeptThroughTheReload()
    {
        Boot();
        Menu menu = MainMenu();
        PlayerLoop.Frame();

        Click(menu, "OptionBtn");
        Click(menu, "LanguageLeftBtn");
        // From English, the left button selects Chinese; after SoundVolume_M(0) and a frame the
        // BGM source reads 0.4.
        menu.SoundVolume_M(0);
        PlayerLoop.Frame();
        Assert.Equal("汉语", menu.text.text);
        Assert.Equal(0.4f, SingletonOBJ<SoundSystem>._instence.sound[0].volume, 3);
        // These builders let Done's reload after a language change run, IntroScene booting the
        // game again, with Main active within six frames.
        SceneManager.scenes["Loading"] = () => new GameObject("Loading", typeof(SceneChange)).GetComponent<SceneChange>().bar = new GameObject("Bar", typeof(Image)).GetComponent<Image>();
        SceneManager.scenes["IntroScene"] = BootScene.Build;
        Click(menu, "Done");
        PlayerLoop.Frames(6);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal("CN.json", Singleton<UserData>._instence.saveData.currentLanguage);
        Text label = new GameObject("Label", typeof(Text)).GetComponent<Text>();
        Singleton<LanguageManager>._instence.GetFont(label);
        Assert.Equal("NotoSansSC-Regular", label.font.name);

        // Both the language and the BGM volume must come back from the files.
        UserData read = ReadBack();
        Assert.Equal("CN.json", read.saveData.currentLanguage);
        Assert.Equal(0.4f, read.saveData.v_BGM, 3);
    }

    [Theory]
    [InlineData("LanguageRightBtn", "KR.json", "한국어")]
    [InlineData("LanguageLeftBtn", "CN.json", "汉语")]
    public void LanguageButtonsCycleThroughTheFourLanguages(string button, string language, string label)
    {
        Boot();
        Menu menu = MainMenu();
        PlayerLoop.Frame();

        // From English, right gives KR.json and left CN.json, and the label shows that language's
        // own name.
        Click(menu, button);

        Assert.Equal(language, Save.currentLanguage);
        Assert.Equal(label, menu.text.text);
    }

    [Fact]
    public void ControlSchemeButtonsWrapAndAreSavedWithTheirAchievement()
    {
        Boot();
        Menu menu = MainMenu();
        PlayerLoop.Frame();

        // The scheme wraps: right from 0 gives 1 (Pad, joystick shown), right again gives 0, left
        // from 0 gives 1.
        Click(menu, "ControlRightBtn");
        Assert.Equal("Pad", menu.showUI.sprite.name);
        Assert.True(menu.joyStick.activeSelf);
        Click(menu, "ControlRightBtn");
        Assert.Equal(0, Save.currentUI);
        Assert.False(menu.joyStick.activeSelf);
        Click(menu, "ControlLeftBtn");

        Assert.Equal(1, Save.currentUI);
        Assert.True(Unlocked("CI_CONTROLS"));
        // Reloading the achievements from the save shows entry 14 achieved.
        Singleton<AchieveMentManager>._instence.InitAchiveMentSave();
        Assert.True(Singleton<AchieveMentManager>._instence.AchieveMentDatas(14).achieve);
        Assert.Equal(1, ReadBack().saveData.currentUI);
    }

    [Fact]
    public void WindowAndFullTogglesSetTheScreenMode()
    {
        Boot();
        Menu menu = MainMenu();
        PlayerLoop.Frame();
        Toggle[] toggles = menu.GetComponentsInChildren<Toggle>(true);

        // Setting isOn runs the toggle's listener at once: full sets full screen and writes true
        // to "screen", window returns to a 1344-wide window and clears fullMode.
        toggles.First(t => t.name == "full").isOn = true;
        Assert.True(Screen.fullScreen);
        Assert.True(BaseSave.LoadBinary<bool>("screen"));

        toggles.First(t => t.name == "window").isOn = true;
        Assert.False(Screen.fullScreen);
        Assert.Equal(1344, Screen.width);
        Assert.False(Singleton<UserData>._instence.fullMode);
    }

    // J3
    [Fact]
    public void SlotsShowNewGameOrTheirDayAndANewSlotStartsWithTheOpening()
    {
        Boot();
        PlayedSlot(1);
        LoadGame load = SlotScreen();
        PlayerLoop.Frame();

        // Slot 0 was never played: New Game and no reset button; slot 1 shows its saved day and
        // "Progress : 30%".
        Assert.Equal("New Game", SlotText(load, 0, 0).text);
        Assert.False(load.resetButton[0].activeSelf);
        Assert.Equal("25/03/14", SlotText(load, 1, 1).text);
        Assert.Equal("Progress : 30%", SlotText(load, 1, 2).text);
        Assert.True(load.resetButton[1].activeSelf);

        // A new slot goes to the Opening scene with currentGameInfo 0.
        load.LoadGameData(0);
        PlayerLoop.Frame();
        Assert.Equal("Opening", Singleton<GameInfo>._instence.sceneName);
        Assert.Equal(0, Singleton<GameInfo>._instence.currentGameInfo);
    }

    [Fact]
    public void APlayedSlotLoadsItsSquadAndShopIntoTheWorldMap()
    {
        Boot();
        PlayedSlot(2);
        // ReadBack drops the values PlayedSlot left in memory, so LoadGameData(2) must take gold,
        // squad and shop from slot 2's files.
        ReadBack();
        LoadGame load = SlotScreen();
        PlayerLoop.Frame();

        load.LoadGameData(2);

        CustomerData custom = Singleton<UserData>._instence.customerData;
        Assert.Equal("WorldMap", Singleton<GameInfo>._instence.sceneName);
        Assert.Equal(999, custom.gold);
        Assert.Equal(17, custom.msData.Single().nameNumber);
        Assert.Equal(42, custom.shopData[4].nameNumber);
    }

    [Fact]
    public void ResetAsksThenClearsTheSlotAndSavesIt()
    {
        Boot();
        PlayedSlot(1);
        LoadGame load = SlotScreen();
        PlayerLoop.Frame();

        // OnREset only opens the confirmation; ResetButton clears the slot, closes it and shows
        // New Game again.
        load.OnREset(1);
        Assert.True(load.resetCheck.activeSelf);
        load.ResetButton();

        Assert.False(load.resetCheck.activeSelf);
        Assert.Equal("New Game", SlotText(load, 1, 0).text);
        Assert.False(load.resetButton[1].activeSelf);
        UserData read = ReadBack();
        // Read from disk, the slot's day is empty and its customer and event files hold the
        // defaults again, such as 300 gold.
        Assert.Equal("", read.saveData.loadDay[1]);
        read.LoadCustom(1);
        read.LoadEvent(1);
        Assert.Equal(300, read.customerData.gold);
        Assert.False(read.eventScene[0].event_Scene);
    }

    // J7
    [Fact]
    public void BossKillsUnlockTheirAchievementsOnceAndAreSaved()
    {
        Boot();
        AchieveMentManager achievements = Singleton<AchieveMentManager>._instence;

        // Two calls of GetKillBoss(3) unlock CI_KILL_1 and CI_KILL_3 but not CI_KILL_2; saved
        // entry 5 reads condition 1, achieved, and entry 6 condition 2, not achieved.
        achievements.GetKillBoss(3);
        achievements.GetKillBoss(3);

        Assert.True(Unlocked("CI_KILL_1"));
        Assert.True(Unlocked("CI_KILL_3"));
        Assert.False(Unlocked("CI_KILL_2"));
        achievements.InitAchiveMentSave();
        Assert.Equal(1, achievements.AchieveMentDatas(5).condition);
        Assert.True(achievements.AchieveMentDatas(5).achieve);
        Assert.Equal(2, achievements.AchieveMentDatas(6).condition);
        Assert.False(achievements.AchieveMentDatas(6).achieve);

        // A save written when the game had only eight achievements keeps them and starts the later ones new.
        string saved = BaseSave.LoadBinary<string>("AchiveDatas");
        // The save is one string of '_'-separated fields, three per achievement; keeping the first
        // 24 fields and a trailing '_' leaves eight entries.
        BaseSave.SaveBinary("AchiveDatas", string.Join("_", saved.Split('_').Take(8 * 3)) + "_");
        achievements.InitAchiveMentSave();
        // Entry 6 keeps its 2, while entry 15, past the eighth, starts at 0.
        Assert.Equal(2, achievements.AchieveMentDatas(6).condition);
        Assert.Equal(0, achievements.AchieveMentDatas(15).condition);
    }

    [Fact]
    public void GoldAndCampaignScoresGoToTheTwoLeaderboards()
    {
        Boot();
        SteamLeaderBoard[] boards = (SteamLeaderBoard[])Get(Singleton<SteamData>._instence, "steamLeaderBoards");

        // Log returns what was logged while the action ran; board 0 logs as Gold Rank, board 1 as
        // Campaign Rank, and two gold scores sent in separate frames both upload.
        string log = Log(() =>
        {
            boards[0].UpdateScore(700);
            PlayerLoop.Frame();
            boards[0].UpdateScore(300);
            boards[1].UpdateScore(12);
            PlayerLoop.Frame();
        });

        Assert.Contains("Gold Rank Score 700 Upload Success", log);
        Assert.Contains("Gold Rank Score 300 Upload Success", log);
        Assert.Contains("Campaign Rank Score 12 Upload Success", log);
    }

    [Fact]
    public void AScoreSentBeforeItsBoardIsFoundIsNotUploaded()
    {
        // Without Boot only a SteamManager exists; the score is sent before the board named here
        // is found, so it is logged as not loaded and never uploaded.
        Make<SteamManager>();
        SteamLeaderBoard board = new SteamLeaderBoard();
        board.InitSteamLeaderBoard("Gold Rank");

        string log = Log(() =>
        {
            board.UpdateScore(500);
            PlayerLoop.Frame();
        });

        Assert.Contains("Gold Rank Not Loaded", log);
        Assert.DoesNotContain("Score 500", log);
    }

    [Theory]
    [InlineData(1, 5, "LOP_Marathon_runner", true)]
    [InlineData(1, 4, "LOP_Marathon_runner", false)]
    [InlineData(6, 8, "LOP_Full_Party", true)]
    [InlineData(6, 7, "LOP_Full_Party", false)]
    public void TrainingAchievementsUnlockAtTheirLevel(int training, int level, string achievement, bool unlocked)
    {
        SteamAchievement steam = Make<SteamAchievement>();
        PlayerLoop.Frame();

        // Training 1 unlocks at level 5, not 4; training 6 at level 8, not 7.
        steam.CheckTrainingAchiveMent(training, level);

        Assert.Equal(unlocked, Unlocked(achievement));
    }

    // J8
    [Fact]
    public void NextTipShowsTheFollowingTipAndWraps()
    {
        Boot();
        Text text = Make<Tip>("Tip", t => t.gameObject.AddComponent<Text>()).GetComponent<Text>();
        PlayerLoop.Frame();
        string[] tips = Singleton<DataManager>._instence.tipData.tip_Message;
        // The first tip is located by its text; with N tips, one call plus N − 1 more wraps back
        // to it.
        int first = Array.IndexOf(tips, text.text);
        Tip tip = text.GetComponent<Tip>();

        tip.NextTip();
        Assert.Equal(tips[(first + 1) % tips.Length], text.text);
        for (int i = 1; i < tips.Length; i++) tip.NextTip();
        Assert.Equal(tips[first], text.text);
    }

    [Fact]
    public void EnemyBookShowsUnlockedEnemiesAndBossesAndHidesTheRest()
    {
        Boot();
        Singleton<UserData>._instence.customerData.unlockEnemy.Add(1);
        Singleton<UserData>._instence.customerData.unlockBoss.Add(0);
        EnemyBook book = Make<EnemyBook>("EnemyBook", b =>
        {
            Child(b.gameObject, "Title");
            Child(Child(b.gameObject, "Frame"), "Picture", typeof(Image));
            b.showInfo = new[] { "File", "Name", "Stats", "About" }.Select(n => Child(b.gameObject, n, typeof(Text)).GetComponent<Text>()).ToArray();
            b.enemysImage = Sprites(18, "Enemy");
        });
        PlayerLoop.Frame();
        Image picture = book.transform.GetChild(1).GetChild(0).GetComponent<Image>();

        // The book opens on a locked page: ???? and a black picture. NextButton(1) reaches enemy
        // 1, white and with stats; NextButton(5) reaches the Mole with BossInfo1 as its text; one
        // more NextButton(1) reaches a locked page.
        Assert.Equal("????", book.showInfo[1].text);
        Assert.Equal(Color.black, picture.color);
        book.NextButton(1);
        Assert.Equal("Emily", book.showInfo[1].text);
        Assert.Equal(Color.white, picture.color);
        Assert.True(book.showInfo[2].gameObject.activeSelf);
        book.NextButton(5);
        Assert.Equal("Mole", book.showInfo[1].text);
        Assert.Equal(Singleton<LanguageManager>._instence.GetLocalizedValue("BossInfo1"), book.showInfo[3].text);
        book.NextButton(1);
        Assert.Equal("????", book.showInfo[3].text);
    }

    // J9
    [Fact]
    public void EscapeOpensThePauseMenuWithTimeStoppedAndClosesItWithTheVolumeSaved()
    {
        Boot();
        GameUI ui = PauseMenu();
        PlayerLoop.Frame();

        // Escape opens the menu and stops time; after Escape closes it, time runs again and the
        // save holds the new BGM volume.
        PressKey(KeyCode.Escape);
        Assert.True(ui.menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        ui.SoundVolume_M(0);
        PlayerLoop.Frame();
        Assert.Equal(0.4f, SingletonOBJ<SoundSystem>._instence.sound[0].volume, 3);

        PressKey(KeyCode.Escape);
        Assert.False(ui.menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.4f, ReadBack().saveData.v_BGM, 3);
    }

    [Fact]
    public void ReturnPressesTheLastRegisteredButton()
    {
        Boot();
        GameUI ui = PauseMenu();
        PlayerLoop.Frame();
        PressKey(KeyCode.Escape);

        // Return clicks the last button registered in enterButtons, here the one that closes the
        // menu, and the list is then empty.
        PressKey(KeyCode.Return);

        Assert.False(ui.menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(SingletonOBJ<ConvenientFunction>._instence.enterButtons);
    }

    [Fact]
    public void CInThePauseMenuSwitchesTheControlSchemeAndSavesIt()
    {
        Boot();
        GameUI ui = PauseMenu();
        PlayerLoop.Frame();
        PressKey(KeyCode.Escape);

        // C hides the first control-scheme child and shows the second, shows the Pad picture,
        // unlocks CI_CONTROLS and saves scheme 1.
        PressKey(KeyCode.C);

        Assert.False(ui.uis.GetChild(0).gameObject.activeSelf);
        Assert.True(ui.uis.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Pad", ui.showUI.sprite.name);
        Assert.True(Unlocked("CI_CONTROLS"));
        Assert.Equal(1, ReadBack().saveData.currentUI);
    }

    [Theory]
    [InlineData(false, "Main")]
    [InlineData(true, "WorldMap")]
    public void LeavingFromThePauseMenuRestartsTime(bool worldMap, string scene)
    {
        Boot();
        GameUI ui = PauseMenu();
        PlayerLoop.Frame();
        PressKey(KeyCode.Escape);

        // Leaving while paused puts timeScale back to 1; MainGame targets WorldMap and MainGo
        // targets Main, both through Loading.
        if (worldMap) ui.MainGame(); else ui.MainGo();
        PlayerLoop.Frame();

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Loading", ActiveScene);
        Assert.Equal(scene, Singleton<GameInfo>._instence.sceneName);
    }

    [Fact]
    public void EscapeOutsideTheMenuOpensTheQuitPanelAndQuitQuits()
    {
        Boot();
        // Here the Exit's target is a hidden Quit panel instead of the pause menu.
        PauseMenu("Quit");
        Exit exit = UnityEngine.Object.FindObjectOfType<Exit>();
        PlayerLoop.Frame();

        PressKey(KeyCode.Escape);
        Assert.True(exit.exit.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        exit.ExitGame();

        // quitRequested is reset so later tests start without it.
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
    }
}
