/*
 * Save-slot screen with three slots. Start treats children 1–3 of this transform as slot panels,
 * each with new, day and progress Text children. An empty loadDay marks an unused slot, which
 * shows "New Game" and hides its reset button; otherwise the saved date and progress percentage
 * are shown. LoadGameData loads the slot's event, custom and world data, records the slot in
 * GameInfo and picks the next scene. Reset takes two steps: OnREset opens the confirmation and
 * stores the slot, and ResetButton clears that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadGame : MonoBehaviour
{
    Text[] newText;
    Text[] dayText;
    Text[] progressText;
    Transform[] newGame;
    public GameObject[] resetButton;
    int resetSlot;
    public GameObject resetCheck;

    // Start is called before the first frame update
    void Start()
    {
        newGame = new Transform[3];
        newText = new Text[3];
        dayText = new Text[3];
        progressText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Child 0 is skipped, so slot i reads child i + 1.
            newGame[i] = transform.GetChild(i + 1);
            newText[i] = newGame[i].GetChild(0).GetComponent<Text>();
            dayText[i] = newGame[i].GetChild(1).GetComponent<Text>();
            progressText[i] = newGame[i].GetChild(2).GetComponent<Text>();

            //첫페이지 기록에 저장된 날짜를 읽고 날짜가 없으면 신규게임 날짜가 있으면 모은 오염도 표시
            if (Singleton<UserData>._instence.saveData.loadDay[i] == "")
            {
                newText[i].text = Singleton<LanguageManager>._instence.GetLocalizedValue("New Game");
                // resetButton is indexed by slot, so it needs at least three entries.
                resetButton[i].SetActive(false);
            }
            else
            {
                dayText[i].text = Singleton<UserData>._instence.saveData.loadDay[i];
                progressText[i].text = Singleton<LanguageManager>._instence.GetLocalizedValue("Progress") +" : "+ Singleton<UserData>._instence.saveData.loadProgress[i]+"%";
            }

            Singleton<LanguageManager>._instence.GetFont(progressText[i]);
            Singleton<LanguageManager>._instence.GetFont(newText[i]);
            Singleton<LanguageManager>._instence.GetFont(dayText[i]);
        }

        SingletonOBJ<SoundSystem>._instence.soundOn = true;
    }


    public void LoadGameData(int num)
    {
        Singleton<UserData>._instence.LoadEvent(num);
        Singleton<UserData>._instence.LoadCustom(num);
        Singleton<UserData>._instence.LoadWorld(num);
        Singleton<GameInfo>._instence.currentGameInfo = num;
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        // If the first event scene flag is false, play goes to Opening with the first attendLeader
        // entry set to 0; otherwise it goes straight to WorldMap.
        if (!Singleton<UserData>._instence.eventScene[0].event_Scene)
        {
            Singleton<GameInfo>._instence.attendLeader[0] = 0;
            SingletonOBJ<SceneSystem>._instence.SetSceneName("Opening");
        }
        else
        {
            SingletonOBJ<SceneSystem>._instence.SetSceneName("WorldMap");
        }
    }

    public void BackButton(string name)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        SingletonOBJ<SceneSystem>._instence.SetSceneName(name);
    }

    /// <summary>
    /// Remembers the slot chosen for reset; ResetButton uses resetSlot after the confirmation dialog.
    /// </summary>
    public void OnREset(int _num)
    {
        resetCheck.gameObject.SetActive(true);
        resetSlot = _num;
    }

    public void OffReset()
    {
        resetCheck.gameObject.SetActive(false);
    }

    /// <summary>
    /// This relies on OnREset having stored resetSlot first; it then clears the stored day and
    /// progress so Start treats the slot as new on the next visit.
    /// </summary>
    public void ResetButton()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        Singleton<UserData>._instence.saveData.loadDay[resetSlot] = "";
        Singleton<UserData>._instence.saveData.loadProgress[resetSlot] = 0;
        Singleton<UserData>._instence.ResetData(resetSlot);

        Singleton<UserData>._instence.SaveEtc();

        newText[resetSlot].text = Singleton<LanguageManager>._instence.GetLocalizedValue("New Game");
        // The slot's panel is cleared in place, and its reset button is hidden just as Start does
        // for an empty slot.
        dayText[resetSlot].text = "";
        progressText[resetSlot].text = "";
        resetButton[resetSlot].SetActive(false);
        resetCheck.gameObject.SetActive(false);

    }
}
