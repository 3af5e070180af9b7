/*
 * Picks the story dialogue, if any, that should play before a mission, then starts play. On its
 * first Update it runs CheckEvent once and switches its own GameObject off. CheckEvent reads the
 * saved mission count and the mission kind in missionInfo[0]. When the matching event has not been
 * seen, it hands that event to TalkEvent2 with PlayGame as the callback, so the game starts only
 * after the dialogue ends. Otherwise PlayGame runs at once.
 */
using UnityEngine;

public class InGameEvent : MonoBehaviour
{
    public TalkEvent2 talkEvent2;

    /// <summary>
    /// Set after the single check so Update never repeats it. Deactivating the GameObject right
    /// after also stops further Update calls.
    /// </summary>
    public bool on;

    private void PlayGame()
    {
        // Passed to TalkEvent2 as the end-of-dialogue callback, and called directly when nothing
        // is queued.
        Singleton<UnitManager>._instence.PlayGame(true);
    }

    private void Update()
    {
        if(!on)
        {
            CheckEvent();
            on = true;
            gameObject.SetActive(false);
        }
    }

    private void CheckEvent()
    {
        // eventQueued records whether a dialogue was queued; if none was, the game starts at once
        // rather than waiting for a dialogue callback.
        bool eventQueued = false;

        // For event n, each branch tests the seen flag at index n - 1, the same slot
        // TalkEvent2.SetEvent tests, so a branch taken here always reaches SetEvent's dialogue
        // path. Example: missionCount 2, a MainBoss mission and eventScene[32] unset queue event
        // 33 after a 0.5 s wait.
        if(Singleton<UserData>._instence.customerData.missionCount == 1)
        {
            if(Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage && !Singleton<UserData>._instence.eventScene[29].event_Scene)
            {
                talkEvent2.SetEvent(30, 0.5f, PlayGame);
                eventQueued = true;
            }
            else if(Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && !Singleton<UserData>._instence.eventScene[30].event_Scene)
            {
                talkEvent2.SetEvent(31, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 2)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage && !Singleton<UserData>._instence.eventScene[31].event_Scene)
            {
                talkEvent2.SetEvent(32, 0.5f, PlayGame);
                eventQueued = true;
            }
            else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && !Singleton<UserData>._instence.eventScene[32].event_Scene)
            {
                talkEvent2.SetEvent(33, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 3)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage && !Singleton<UserData>._instence.eventScene[33].event_Scene)
            {
                talkEvent2.SetEvent(34, 0.5f, PlayGame);
                eventQueued = true;
            }
            else if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && !Singleton<UserData>._instence.eventScene[34].event_Scene)
            {
                talkEvent2.SetEvent(35, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 4)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && !Singleton<UserData>._instence.eventScene[35].event_Scene)
            {
                talkEvent2.SetEvent(36, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 5)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage && !Singleton<UserData>._instence.eventScene[36].event_Scene)
            {
                talkEvent2.SetEvent(37, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 6)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainStage && !Singleton<UserData>._instence.eventScene[37].event_Scene)
            {
                talkEvent2.SetEvent(38, 0.5f, PlayGame);
                eventQueued = true;
            }
        }
        else if (Singleton<UserData>._instence.customerData.missionCount == 10)
        {
            if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss && !Singleton<UserData>._instence.eventScene[38].event_Scene)
            {
                talkEvent2.SetEvent(39, 0.5f, PlayGame);
                eventQueued = true;
            }
        }

        // eventQueued is still false here in several cases: counts other than 1 to 6 and 10, a
        // mission kind with no branch (counts 4 and 10 only check MainBoss, 5 and 6 only
        // MainStage), or an event that was already seen.
        if (!eventQueued)
        {
            PlayGame();
        }
    }
}
