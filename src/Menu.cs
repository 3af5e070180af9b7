/*
 * Title-screen menu built on SimpleUI, extending its button and toggle callbacks by name. Start
 * loads language, control scheme and volumes from save data and applies them. ShowOption toggles
 * the options panel. While the panel is open, Update pushes the slider values to the save data and
 * the sound system every frame. When it closes, the data is saved, and a changed language index
 * reloads IntroScene. Language and control scheme both cycle with wraparound, and the Steam
 * achievements are unlocked the first time their checks run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : SimpleUI
{
    public GameObject option;

    public GameObject center;

    public Text text;

    public Slider back;
    public Slider effect;

    int previousCount;
    int languageCount;

    public Sprite[] ui_Image;
    int currentUI;

    public GameObject showButtonInfo;
    public GameObject buttonInfo;

    public Image showUI;

    public GameObject joyStick;

    bool on;

    protected override void Start()
    {
        base.Start();
        InitLanguage();
        // This is the baseline that ShowOption compares against to detect a language change when
        // the panel closes.
        previousCount = languageCount;
        currentUI = Singleton<UserData>._instence.saveData.currentUI;

        back.value = Singleton<UserData>._instence.saveData.v_BGM;
        effect.value = Singleton<UserData>._instence.saveData.v_Effect;

        SingletonOBJ<SoundSystem>._instence.SetSoundVolueme(Singleton<UserData>._instence.saveData.v_BGM, Singleton<UserData>._instence.saveData.v_Effect);

        UiName(currentUI);
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        base.ToggleFuntion(togglename, tagname, ison);

        if (ison)
        {
            switch (togglename)
            {
                case "window":
                    // The resolution is switched only when the choice differs from fullMode, so
                    // picking the current mode again does nothing.
                    if (Singleton<UserData>._instence.fullMode == true)
                    {
                        Singleton<SetScreen>._instence.SetResolution(false);
                    }
                    break;
                case "full":
                    if(Singleton<UserData>._instence.fullMode == false)
                    {
                        Singleton<SetScreen>._instence.SetResolution(true);
                    }
                    break;
            }
        }
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);

        switch (btnname)
        {
            case "CampaignBtn":
                // The unit lists are cleared before the load-game scene opens.
                Singleton<UnitManager>._instence.ClearList();
                StartGame();
                break;
            case "OptionBtn":
                ShowOption();
                break;
            case "LanguageLeftBtn":
                SetLanguage(-1);
                break;
            case "LanguageRightBtn":
                SetLanguage(1);
                break;
            case "ControlLeftBtn":
                ChangeInPutUI(-1);
                break;
            case "ControlRightBtn":
                ChangeInPutUI(1);
                break;
            // Done toggles the panel like OptionBtn does; with the panel open, this closes it and
            // saves.
            case "Done":
                ShowOption();
                break;

        }
    }

    public void MainGame()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        SingletonOBJ<SceneSystem>._instence.SetSceneName("WorldMap");
        Time.timeScale = 1;
    }

    public void StartGame()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        SingletonOBJ<SceneSystem>._instence.SetSceneName("LoadGame");
    }

    public void ShowOption()
    {
        // on follows the panel's new state, and Update reads it to decide whether to apply
        // volumes.
        on = !option.activeInHierarchy;
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        option.SetActive(on);
        if (on == false)
        {
            Singleton<UserData>._instence.SaveEtc();
            if(previousCount != languageCount)
            {
                previousCount = languageCount;
                SingletonOBJ<SceneSystem>._instence.SetSceneName("IntroScene");

            }
            // btns[0] is added when the panel opens and the last entry is removed when it closes,
            // so opens and closes have to alternate.
            SingletonOBJ<ConvenientFunction>._instence.DelLastEnterButtonFunc(btns[0]);
        }
        else
        {
            SingletonOBJ<ConvenientFunction>._instence.AddEnterButtonFunc(btns[0]);
        }
    }

    void UiName(int num)
    {
        // Scheme 1 shows the joystick and button info when they are hidden; any other call made
        // while they are shown hides them. ui_Image needs an entry for each scheme.
        if (num == 1 &&showButtonInfo.activeSelf == false)
        {
            joyStick.SetActive(true);
            showButtonInfo.SetActive(true);
        }
        else if (showButtonInfo.activeSelf == true)
        {
            joyStick.SetActive(false);
            showButtonInfo.SetActive(false);
        }
        showUI.sprite =ui_Image[num];
    }

    public void ShowButtonInfo(bool on)
    {
        buttonInfo.SetActive(on);
    }

    public void ChangeInPutUI(int num)
    {
        currentUI += num;
        // There are two schemes, so stepping wraps: 1 + 1 becomes 0, and 0 - 1 becomes 1.
        if (currentUI < 0)
        {
            currentUI = 1;
        }
        else if (currentUI > 1)
        {
            currentUI = 0;
        }

        Singleton<UserData>._instence.saveData.currentUI = currentUI;
        UiName(currentUI);
        Singleton<UserData>._instence.SaveEtc();
        CheckAchieveMentKey();
    }

    public void SoundVolume_P(int kind)
    {
        if (kind == 0)
        {
            back.value += 0.1f;
            if (back.value > 1)
            {
                back.value = 1;
            }
        }
        else if (kind == 1)
        {
            effect.value += 0.1f;
            if (effect.value > 1)
            {
                effect.value = 1;
            }
        }
    }

    public void SoundVolume_M(int kind)
    {
        if (kind == 0)
        {
            back.value -= 0.1f;
            if (back.value < 0)
            {
                back.value = 0;
            }
        }
        else if (kind == 1)
        {
            effect.value -= 0.1f;
            if (effect.value < 0)
            {
                effect.value = 0;
            }
        }
    }

    void Update()
    {
        if (on)
        {
            // While the options panel is open, slider values are copied to the save data and
            // applied every frame; they are saved when the panel closes.
            Singleton<UserData>._instence.saveData.v_BGM = back.value;
            Singleton<UserData>._instence.saveData.v_Effect = effect.value;
            SingletonOBJ<SoundSystem>._instence.SetSoundVolueme(Singleton<UserData>._instence.saveData.v_BGM, Singleton<UserData>._instence.saveData.v_Effect);
            // This runs every frame while the panel is open, so opening options is enough to reach
            // the BGM achievement check.
            CheckAchieveMentBGM();

            if (Input.GetKeyDown(KeyCode.C))
            {
                ChangeInPutUI(1);
            }
        }
        
    }

    void CheckAchieveMentKey()
    {
        bool unlocked = false;
        Steamworks.SteamUserStats.GetAchievement("CI_CONTROLS", out unlocked);
        // The unlock and the local record happen only when Steam reports the achievement as not
        // yet unlocked; entry 14 is the local record.
        if (unlocked == false)
        {
            SingletonOBJ<AchieveMent>._instence.UnlockSteamAchievement("CI_CONTROLS");
            Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[14].achieve = true;
            Singleton<AchieveMentManager>._instence.SaveAchieveMent();
        }
    }

    void CheckAchieveMentBGM()
    {
        bool unlocked = false;
        Steamworks.SteamUserStats.GetAchievement("CI_BGM", out unlocked);
        if (unlocked == false)
        {
            SingletonOBJ<AchieveMent>._instence.UnlockSteamAchievement("CI_BGM");
            Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[12].achieve = true;
            Singleton<AchieveMentManager>._instence.SaveAchieveMent();
        }
    }

    public void InitLanguage()
    {
        // An unrecognised file name leaves both languageCount and the label unchanged.
        switch (Singleton<UserData>._instence.saveData.currentLanguage)
        {
            case "KR.json":
                languageCount = 0;
                text.text = "한국어";
                break;
            case "JP.json":
                languageCount = 1;
                text.text = "日本語";
                break;
            case "CN.json":
                languageCount = 2;
                text.text = "汉语";
                break;
            case "EN.json":
                languageCount = 3;
                text.text = "English";
                break;
        }
    }

    public void SetLanguage(int num)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        languageCount += num;

        // There are four languages, so 3 + 1 wraps to 0 and 0 - 1 wraps to 3.
        if (languageCount < 0)
        {
            languageCount = 3;
        }
        else if (languageCount > 3)
        {
            languageCount = 0;
        }

        switch (languageCount)
        {
            case 0:
                Singleton<UserData>._instence.saveData.currentLanguage = "KR.json";
                break;
            case 1:
                Singleton<UserData>._instence.saveData.currentLanguage = "JP.json";
                break;
            case 2:
                Singleton<UserData>._instence.saveData.currentLanguage = "CN.json";
                break;
            case 3:
                Singleton<UserData>._instence.saveData.currentLanguage = "EN.json";
                break;
        }
        // Rereading the saved file name keeps the label and index in step; the scene reload waits
        // until the panel closes.
        InitLanguage();
    }
}
