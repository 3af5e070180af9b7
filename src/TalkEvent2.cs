/*
 * Plays one-off story dialogues through TalkSystem and runs a callback when one ends. SetEvent
 * marks the event seen, saves and arms a delay. Update opens the talk box after waitTime, then
 * waits for the talk to end; at that point it fires the callback, closes the box and returns the
 * joystick canvas. SetEvents drives the bad ending in stages: its callback Wait re-arms the delay,
 * Next shows the ending page, and the final callback GameOver wipes the save slot and loads
 * IntroScene.
 */
using UnityEngine;

public class TalkEvent2 : MonoBehaviour
{
    public TalkSystem talkSystem;

    public FadeOut fadeOut;
    private bool callEvent;
    private CallBack.CallBackVoid callBackVoid;

    public GameObject EndingImage;
    public JoyStick_UI joyStick;

    private float delay;
    private bool on;
    private float waitTime;
    private bool eventOn;
    private int eventIndex;
    private bool badEnding;

	void Start ()
    {
		// Slot 1 holds the flag for event 2, so this tutorial dialogue plays only once per save.
		// Tuto places the tutorial hand when the dialogue ends.
		if(!Singleton<UserData>._instence.eventScene[1].event_Scene)
        {
            SingletonOBJ<TutoHand>._instence.SetNum(0);
            this.SetEvent(2, 0f, Tuto);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}

    private void Tuto()
    {
        SingletonOBJ<TutoHand>._instence.SetPosition();
    }
	
	void Update ()
    {
		if(on)
        {
            delay += Time.deltaTime;
            if (delay >= waitTime)
            {
                talkSystem.gameObject.SetActive(true);
                on = false;
                delay = 0;
                // In the bad ending, this second delay leads straight into the ending page.
                if(badEnding)
                {
                    Next();
                }
            }
        }
        else if(!on)
        {
            if(talkSystem.GetTalkEnd() && eventOn)
            {
                if(callEvent)
                {
                    callEvent = false;
                    callBackVoid();
                }
                talkSystem.OffTalkSystem();

                // Kept active during the bad ending so Update can still run the pending Next and
                // GameOver steps.
                if(!badEnding)
                {
                    gameObject.SetActive(false);
                }
                joyStick.ReturnCanvas();
                eventOn = false;
            }
        }
	}

    public void SetEvent(int eventNumber, float _waitTime = 0, CallBack.CallBackVoid _callBackVoid = null)
    {
        if (!Singleton<UserData>._instence.eventScene[eventNumber - 1].event_Scene)
        {
            if (_callBackVoid != null)
            {
                callBackVoid = _callBackVoid;
                callEvent = true;
            }
            int[] chatCounting = new int[2];
            chatCounting[0] = -1;
            // The text and line count come from event number n, while the seen flag uses index n -
            // 1.
            chatCounting[1] = Singleton<EventManager>._instence.EventLine(eventNumber) - 2;

            waitTime = _waitTime;
            talkSystem.SetEventText(eventNumber);
            talkSystem.SetTalkCount(chatCounting);
            gameObject.SetActive(true);
            on = true;
            eventOn = true;
            // The event is flagged and saved as soon as it is queued, so it counts as seen even if
            // play stops before the dialogue finishes.
            Singleton<UserData>._instence.eventScene[eventNumber - 1].event_Scene = true;
            Singleton<UserData>._instence.SaveEvent(Singleton<GameInfo>._instence.currentGameInfo);
            joyStick.ChangeCanvas(transform);
        }
    }

    public void SetEvents(int eventNumber, int[] _chat, float _waitTime = 0.5f)
    {
        waitTime = _waitTime;
        talkSystem.SetEventText(eventNumber);
        talkSystem.SetTalkCount(_chat);
        gameObject.SetActive(true);
        on = true;
        eventOn = true;
        Singleton<UserData>._instence.eventScene[eventNumber - 1].event_Scene = true;
        Singleton<UserData>._instence.SaveEvent(Singleton<GameInfo>._instence.currentGameInfo);
        // Unlike SetEvent, there is no seen check: the dialogue plays whenever this is called, and
        // the callback is always Wait.
        callBackVoid = Wait;
        callEvent = true;
        // eventIndex is the 0-based event slot that SetTalking uses for the ending page.
        eventIndex = eventNumber-1;
    }

    private void Wait()
    {
        badEnding = true;
        on = true;
    }

    private void Next()
    {
        talkSystem.OffAllChat();
        EndingImage.SetActive(true);
        talkSystem.NextTalk();
        talkSystem.NextChat();
        talkSystem.SetTalking(eventIndex);
        talkSystem.ChangeImage();
        callBackVoid = GameOver;
        eventOn = true;
        callEvent = true;
    }

    private void GameOver()
    {
        // Clears the current slot's day label and progress before ResetData, then returns to the
        // intro scene.
        int current = Singleton<GameInfo>._instence.currentGameInfo;
        Singleton<UserData>._instence.saveData.loadDay[current] = "";
        Singleton<UserData>._instence.saveData.loadProgress[current] = 0;
        Singleton<UserData>._instence.ResetData(current);
        SingletonOBJ<SceneSystem>._instence.SetSceneName("IntroScene");
    }

    public bool GetEvent()
    {
        return eventOn;
    }
}
