/*
 * Checks what booting the game sets up and the systems it starts: the loaded tables and save
 * files, screen mode, scene changes, sound and language. Most tests call Boot, then read the
 * singletons through their _instence fields, the active scene's name and the files BaseSave
 * reports. PlayerLoop.Frame and Frames advance the game, and a scene change, key press or timed
 * sound shows only after such a frame. Restart lets one test boot twice, so the second boot has to
 * take its values from the files the first one wrote.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

    // A new start of the program: the engine's objects and the game's singletons are made afresh, the save folder stays.
    static void Restart()
    {
        PlayerLoop.Reset();
        // Clearing these singletons makes the next Boot rebuild their state, so the values
        // ASecondBootReadsTheSavedSettingsBack checks have to come back from the files.
        Singleton<UserData>._instence.Clear();
        Singleton<LanguageManager>._instence.Clear();
        Singleton<DataManager>._instence.Clear();
        Singleton<AchieveMentManager>._instence.Clear();
        Singleton<SteamData>._instence.Clear();
    }

    static int PlayedOneShots(SoundSystem sound)
    {
        // The true argument includes inactive objects, so a pooled player that has finished and
        // switched itself off still counts its one-shots.
        return sound.soundPool.GetComponentsInChildren<AudioPlay>(true).Sum(a => a.Audio().playedOneShots.Count);
    }

    // J1
    [Fact]
    public void BootLoadsTheTablesWritesTheSavesAndLoadsMain()
    {
        Boot();

        DataManager data = Singleton<DataManager>._instence;
        Assert.Equal("Main", ActiveScene);
        // Expected table sizes: 25 units, 12 bosses, at least 10 missions, and a tip count equal
        // to the number of tip messages.
        Assert.Equal(25, data.unitDatas.Length);
        Assert.Equal(12, data.bossDatas.Length);
        Assert.True(data.missionData.Length >= 10);
        Assert.Equal(data.tipData.size, data.tipData.tip_Message.Length);
        Assert.Equal(39, Singleton<EventManager>._instence.eventInfo.eventDatas.Length);
        Assert.Equal("EN.json", Singleton<UserData>._instence.saveData.currentLanguage);
        // The second argument names the file in the failure message.
        foreach (string file in new[] { "EtcData", "AchiveDatas", "EventData_2", "WorldInfo_2", "CustomInfo_2", "screen" })
            Assert.True(BaseSave.FileExist(file), file);
        Assert.False(Screen.fullScreen);
        // steamLeaderBoards is private, so Get reads it by reflection; MenuTests uses index 0 as
        // the gold board and index 1 as the campaign board.
        Assert.Equal(2, ((SteamLeaderBoard[])Get(Singleton<SteamData>._instence, "steamLeaderBoards")).Length);
    }

    [Fact]
    public void ASecondBootReadsTheSavedSettingsBack()
    {
        Boot();
        Singleton<SetScreen>._instence.SetResolution(true);
        Singleton<UserData>._instence.saveData.v_Effect = 0.3f;
        Singleton<UserData>._instence.saveData.currentUI = 1;
        // SaveEtc stores saveData; without it the changed volume and control scheme would exist
        // only in the UserData that Restart clears.
        Singleton<UserData>._instence.SaveEtc();

        Restart();
        Boot();

        Assert.True(Singleton<UserData>._instence.fullMode);
        Assert.True(Screen.fullScreen);
        Assert.Equal(0.3f, Singleton<UserData>._instence.saveData.v_Effect);
        Assert.Equal(1, Singleton<UserData>._instence.saveData.currentUI);
        Assert.Equal("Main", ActiveScene);
    }

    // Files of the older save form exist for slot 0 only: slot 0 takes them over, slots 1 and 2 start new.
    [Fact]
    public void AFirstBootTakesOverTheOlderSaveFilesOfTheirSlotOnly()
    {
        // Each older-form file starts from the Resources defaults with one value changed, so a
        // value taken over can be told apart from a new start.
        EventScene[] events = JsonHelper.FromJson<EventScene>(Resources.Load("Data/Event").ToString());
        events[0].event_Scene = true;
        BaseSave.SaveBinary("Event0", events);
        WorldData[] world = JsonHelper.FromJson<WorldData>(Resources.Load("Data/WorldData").ToString());
        world[0].cityHp = 20;
        BaseSave.SaveBinary("WorldData0", world);
        CustomerData custom = JsonUtility.FromJson<CustomerData>(Resources.Load("Data/CustomerData").ToString());
        custom.gold = 999;
        BaseSave.SaveBinary("CustomerData0", custom);

        Boot();

        UserData data = Singleton<UserData>._instence;
        foreach (int slot in new[] { 0, 1 })
        {
            data.LoadEvent(slot);
            data.LoadWorld(slot);
            data.LoadCustom(slot);
            // One tuple checks all three values: slot 0 must read (true, 20, 999) from the older
            // files, slot 1 the defaults (false, 100, 300).
            Assert.Equal((slot == 0, slot == 0 ? 20 : 100, slot == 0 ? 999 : 300), (data.eventScene[0].event_Scene, data.worldDatas[0].cityHp, data.customerData.gold));
        }
    }

    // Data kept in the streaming location reads back what was saved there.
    [Fact]
    public void JsonDataSavedInTheStreamingLocationReadsBack()
    {
        SaveJson.SaveData(new CustomerData { gold = 450 }, SaveLocateType.Streaming);

        // The CustomerData passed in is new, so the 450 returned was read from the file.
        Assert.Equal(450, SaveJson.LoadData(new CustomerData(), SaveLocateType.Streaming).gold);
    }

    // J4
    [Fact]
    public void SetSceneNameGoesThroughLoadingToTheTarget()
    {
        Image bar = null;
        // Builds the Loading scene as a SceneChange whose bar is a new Image, also kept in the
        // local bar so its fill can be read.
        SceneManager.scenes["Loading"] = () => new GameObject("Loading", typeof(SceneChange)).GetComponent<SceneChange>().bar = bar = new GameObject("Bar", typeof(Image)).GetComponent<Image>();
        Boot();

        SingletonOBJ<SceneSystem>._instence.SetSceneName("WorldMap");
        // After one frame Loading is active; after three more it still is, with the bar partly
        // filled; the fifth frame makes WorldMap active.
        PlayerLoop.Frame();
        Assert.Equal("Loading", ActiveScene);
        PlayerLoop.Frames(3);
        Assert.Equal("Loading", ActiveScene);
        Assert.True(bar.fillAmount > 0f);
        PlayerLoop.Frame();
        Assert.Equal("WorldMap", ActiveScene);
    }

    /// <summary>
    /// missionInfo holds kind and step. Before a battle kind 1 gives Stage and kind 2 SubMission;
    /// after a battle kind 2 step 0 gives Boss, and the other two cases shown go back to WorldMap.
    /// </summary>
    [Theory]
    [InlineData(false, 1, 0, "Stage")]
    [InlineData(false, 2, 0, "SubMission")]
    [InlineData(true, 2, 0, "Boss")]
    [InlineData(true, 2, 1, "WorldMap")]
    [InlineData(true, 1, 0, "WorldMap")]
    public void BattleScenesArePickedByTheMission(bool afterBattle, int kind, int step, string scene)
    {
        SceneSystem system = Make<SceneSystem>();
        Singleton<GameInfo>._instence.missionInfo = new[] { kind, step };

        if (afterBattle) system.OverNextScene(); else system.GoPlayScene();
        PlayerLoop.Frame();

        Assert.Equal(scene, ActiveScene);
    }

    [Fact]
    public void F4AndAltEnterToggleFullScreenAndSaveIt()
    {
        Boot();

        // F4 is released before Alt+Return is held, so the second frame sees only the combination;
        // full screen is 1920 wide, the window 1344, and each toggle writes the mode to the
        // "screen" file.
        Input.SetKey(KeyCode.F4, true);
        PlayerLoop.Frame();
        Input.SetKey(KeyCode.F4, false);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Assert.True(BaseSave.LoadBinary<bool>("screen"));

        Input.SetKey(KeyCode.LeftAlt, true);
        Input.SetKey(KeyCode.Return, true);
        PlayerLoop.Frame();
        Assert.False(Screen.fullScreen);
        Assert.Equal(1344, Screen.width);
        Assert.False(BaseSave.LoadBinary<bool>("screen"));
    }

    // J5
    [Fact]
    public void SoundsPlayByNameAtTheSavedVolumes()
    {
        Boot();
        SoundSystem sound = SingletonOBJ<SoundSystem>._instence;
        SaveData save = Singleton<UserData>._instence.saveData;
        save.v_Effect = 0.3f;
        // Pushes the saved volumes, with v_Effect now 0.3, into the sound system; the pooled
        // effect player is expected to take that 0.3.
        sound.SetSoundVolueme(save.v_BGM, save.v_Effect);

        sound.PlayBGMSound("B_Menu");
        sound.PlayUISound("E_Button");
        sound.PlayEffectSound("E_Jump", Vector3.one);

        // BGM and UI sounds share sound[0], the BGM as its clip and the UI sound as a one-shot,
        // while the effect sound gets its own player from the pool.
        Assert.Equal("B_Menu", sound.sound[0].clip.name);
        Assert.Equal("E_Button", sound.sound[0].playedOneShots.Last().name);
        AudioPlay effect = sound.soundPool.GetComponentsInChildren<AudioPlay>().Single();
        Assert.Equal("E_Jump", effect.Audio().clip.name);
        Assert.Equal(0.3f, effect.Audio().volume);
        // Two frames with a time step of 1 are enough for the effect player to switch itself off.
        PlayerLoop.Frames(2, 1f);
        Assert.False(effect.gameObject.activeSelf);
    }

    [Fact]
    public void AVoiceLineIsHeldBackInsideItsCoolTime()
    {
        Boot();
        SoundSystem sound = SingletonOBJ<SoundSystem>._instence;

        sound.PlayCommanderVoiceSound("mark_go", Vector3.zero);
        // After nine steps of 1, mark_go is still held back while kate_go is not, giving two
        // one-shots; one more step lets mark_go play, so its hold lasts longer than 9 and no
        // longer than 10.
        PlayerLoop.Frames(9, 1f);
        sound.PlayCommanderVoiceSound("mark_go", Vector3.zero);
        sound.PlayCommanderVoiceSound("kate_go", Vector3.zero);
        Assert.Equal(2, PlayedOneShots(sound));

        PlayerLoop.Frame(1f);
        sound.PlayCommanderVoiceSound("mark_go", Vector3.zero);
        Assert.Equal(3, PlayedOneShots(sound));
    }

    // J6
    [Fact]
    public void TextsShowTheSavedLanguagesValueAndFont()
    {
        Boot();
        Text text = Make<LauguageText>("Title", t => { t.gameObject.AddComponent<Text>(); t.key = "New Game"; }).GetComponent<Text>();
        // A frame lets LauguageText fill its Text; under EN.json the value for "New Game" is the
        // key itself.
        PlayerLoop.Frame();

        Assert.Equal("New Game", text.text);
        Assert.Equal("NEXONFootballGothicB", text.font.name);
        LanguageManager language = Singleton<LanguageManager>._instence;
        Assert.Equal("Stella", language.GetNames(1, 231));
        Assert.Equal("Mark", language.GetLeaderNames(0));
    }

    [Fact]
    public void AMissingKeyReadsAsNull()
    {
        Boot();

        // An unknown key comes back as the text "null", not a null reference, so a null check will
        // not catch it.
        Assert.Equal("null", Singleton<LanguageManager>._instence.GetLocalizedValue("No such key"));
    }

    [Theory]
    [InlineData("KR.json", "NEXONFootballGothicB")]
    [InlineData("JP.json", "nishiki-teki")]
    [InlineData("CN.json", "NotoSansSC-Regular")]
    public void EachLanguageHasItsFont(string language, string font)
    {
        Boot();
        Singleton<UserData>._instence.saveData.currentLanguage = language;
        Text text = Make<Text>();

        // SetFontNumber runs after the language changes and before GetFont; the expected font
        // depends on that order.
        Singleton<LanguageManager>._instence.SetFontNumber();
        Singleton<LanguageManager>._instence.GetFont(text);

        Assert.Equal(font, text.font.name);
    }

    [Theory]
    [InlineData(SystemLanguage.Unknown, "EN.json")]
    [InlineData(SystemLanguage.ChineseSimplified, "CN.json")]
    public void AFirstBootTakesTheSystemLanguageOrEnglish(SystemLanguage language, string file)
    {
        SystemLanguage system = Application.systemLanguage;
        // The finally restores the host's system language even if Boot throws, so later tests are
        // unaffected.
        Application.systemLanguage = language;
        try { Boot(); }
        finally { Application.systemLanguage = system; }

        Assert.Equal(file, Singleton<UserData>._instence.saveData.currentLanguage);
        Assert.Equal("Gold", Singleton<LanguageManager>._instence.GetLocalizedValue("Gold"));
    }
}
