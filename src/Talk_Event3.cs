/*
 * Runs a dialogue cutscene through a small state machine. Start picks one of two events from saved
 * event flags and the mission, and SetEvent sets state 1. In state 1, Update waits waitTime and
 * then shows the talk system. In states 2 and 3, each time the talk ends it calls the current
 * callBackVoid, and callbacks replace themselves to move the sequence on. State 4 waits six
 * seconds and then loads Main.
 */
using UnityEngine;

public class Talk_Event3 : MonoBehaviour
{
    public TalkSystem talkSystem;
    public FadeOut fadeOut;

    public Ailien airShip;

    private bool callEvent;
    private CallBack.CallBackVoid callBackVoid = null;

    public GameObject[] eventObj;

    private bool reaChange;
    private float delay;
    private int state;
    private float waitTime;

    void Start()
    {
        // The first event plays when event flag 23 is unset and the mission is MainStage.
        // SetEvent(24) sets flag 23, so the event plays only once.
        if (!UserData._instence.eventScene[23].event_Scene && GameInfo._instence.missionInfo[0] == (int)Missions.MainStage)
        {
            int[] _talkCount = new int[2];
            _talkCount[0] = -1;
            _talkCount[1] = 23;

            eventObj[0].SetActive(true);
            // Shows the child of eventObj[0]'s first child whose index is attendLeader[0].
            eventObj[0].transform.GetChild(0).GetChild(GameInfo._instence.attendLeader[0]).gameObject.SetActive(true);

            callBackVoid = new CallBack.CallBackVoid(FirstEvent);
            // reaChange is set only for this event; Update uses it to switch the airship's
            // reaction animation once.
            reaChange = true;
            SetEvent(24, _talkCount, 2.0f);
            return;
        }

        // The second event plays when flag 24 is unset on MainBoss. It also plays whenever
        // missionCount is above 10, and that case ignores the flag. SetEvent(25) sets flag 24.
        if ((!UserData._instence.eventScene[24].event_Scene && GameInfo._instence.missionInfo[0] == (int)Missions.MainBoss) || UserData._instence.customerData.missionCount > 10)
        {
            int[] _talkCount = new int[3];
            _talkCount[0] = -1;
            _talkCount[1] = 28;
            _talkCount[2] = 35;

            eventObj[1].SetActive(true);
            callBackVoid = new CallBack.CallBackVoid(SecondEvent);
            SetEvent(25, _talkCount, 2.0f);
        }
    }

    void Update()
    {
        if (state == 1)
        {
            delay += Time.deltaTime;            

            if (delay > waitTime)
            {
                talkSystem.gameObject.SetActive(true);
                state = 2;                
                delay = 0.0f;
            }
        }
        else if (state < 4)
        {
            if (talkSystem.GetTalkEnd())
            {
                // State 2 calls the callback without a null check, so both events must set
                // callBackVoid before the talk ends.
                if (state == 2)
                {
                    callBackVoid();
                }
                else if (state == 3)
                {
                    talkSystem.OffTalkSystem();
                    if (callBackVoid != null)
                    {
                        callBackVoid();
                    }
                    else if (callBackVoid == null)
                    {
                        // In state 3 with no callback left, state -1 stops further callbacks while
                        // the fade runs.
                        state = -1;
                        fadeOut.ChangeFade();
                    }
                }
            }

            if (reaChange)
            {
                if (talkSystem.textSaveCotroller.GetLine() == 11 || talkSystem.GetImageNumber() == 9 || talkSystem.GetTalkEnd())
                {
                    airShip.SetReaAni(1);
                    reaChange = false;
                }
            }
        }

        //페이드 종료 후 플레이씬 설정
        else if (state == 4)
        {
            delay += Time.deltaTime;

            // Six seconds after state 4 is set, the unit list is cleared and the scene name is set
            // to "Main".
            if (delay > 6.0f)
            {                
                UnitManager._instence.ClearList();
                SceneSystem._instence.SetSceneName("Main");
                return;
            }                      
        }
    }

    void FirstEvent()
    {
        airShip.gameObject.SetActive(true);
                
        state = 0;
        // Because callBackVoid is cleared, the next end of talk in state 3 starts the fade with
        // this 2-second wait.
        fadeOut.waitTime = 2;
        state = 3;

        callBackVoid = null;

    }
        
    void SecondEvent()
    {
        fadeOut.waitTime = 0.5f;
        fadeOut.ChangeFade();
        // state stays 2, so SecondEvent_2 is called on following frames while the talk remains
        // ended, polling until the fade is done.
        callBackVoid = new CallBack.CallBackVoid(SecondEvent_2);
    }

    void SecondEvent_2()
    {
        // This waits until fadeOut reports that it is no longer on before switching scene objects
        // and resuming the talk.
        if (!fadeOut.GetOn())
        {
            fadeOut.waitTime = 0.0f;
            fadeOut.ChangeFade();
            eventObj[1].SetActive(false);
            eventObj[2].SetActive(true);
            talkSystem.NextTalk();
            talkSystem.NextChat();
            talkSystem.SetTalking(24);
            state = 3;
            callBackVoid = new CallBack.CallBackVoid(SecondSet);
            talkSystem.ChangeImage();
        }        
    }

    void SecondSet()
    {
        CheckAchieveMentSaver();
        CheckAchieveMentSpecialist();
        // Posts dayCount to leaderboard 1.
        SteamData._instence.steamLeaderBoards[1].UpdateScore(UserData._instence.customerData.dayCount);
        state = 4;
        eventObj[2].SetActive(false);
        eventObj[3].SetActive(true);
    }

    /// <summary>
    /// eventNumber is one higher than the index of the eventScene flag it sets. The flag is saved
    /// at once, so the event does not replay even if the game quits midway.
    /// </summary>
    public void SetEvent(int eventNumber, int[] _chat, float _waitTime = 0.5f, CallBack.CallBackVoid _callBackVoid = null)
    {
        waitTime = _waitTime;

        talkSystem.SetEventText(eventNumber);
        talkSystem.SetTalkCount(_chat);       
        this.gameObject.SetActive(true);
        state = 1;
        UserData._instence.eventScene[eventNumber - 1].event_Scene = true;
        UserData._instence.SaveEvent(GameInfo._instence.currentGameInfo);
    }

    private void CheckAchieveMentSaver()
    {
        //업적 "구원자" 해금
        bool Saver;
        // This unlocks whenever it is reached; local entry 0 is set only on a fresh Steam unlock.
        Steamworks.SteamUserStats.GetAchievement("CI_CLEAR", out Saver);
        if (!Saver)
        {
            AchieveMent._instence.UnlockSteamAchievement("CI_CLEAR");
            AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[0].achieve = true;
            AchieveMentManager._instence.SaveAchieveMent();
        }
    }

    void CheckAchieveMentSpecialist()
    {
        // This unlocks only if the counter at entry 3 is still zero when the event ends.
        if (AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[3].condition == 0)
        {
            //업적 "조종사" 해금
            bool NoAutoAim;
            Steamworks.SteamUserStats.GetAchievement("CI_NOAUTOAIM", out NoAutoAim);
            if (!NoAutoAim)
            {
                AchieveMent._instence.UnlockSteamAchievement("CI_NOAUTOAIM");
                AchieveMentManager._instence.achieveMentInfo.achieveMentDatas[3].achieve = true;
                AchieveMentManager._instence.SaveAchieveMent();
            }
        }
    }
}
