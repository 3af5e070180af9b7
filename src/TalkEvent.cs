using UnityEngine;

/// <summary>
/// Drives the intro cutscene as a state machine in state: 0 waits, 1 waits for fade, 2 swaps objects,
/// 3 loads the tutorial, -1 waits for the dialogue.
/// </summary>
public class TalkEvent : MonoBehaviour
{
    private int state = 0;
    private float delay = 0f;

    public TalkSystem talkSystem;
    GameObject[] eventObj;
    public FadeOut fadeOut;

    //이벤트씬 넘버
    private int eventNum;
    private int currentEventNum;
    private int previousEventNum;

    Animator markAnimator;
    public GameObject mark;
    public GameObject rea;
    private int[] chatCount;

    //유니티 제공 함수
    //--------------------------------------------------------------------------
    void Awake()
    {
        markAnimator = mark.GetComponent<Animator>();
        eventObj = new GameObject[2];
        for (int i = 0; i < 2; ++i)
        {
            eventObj[i] = transform.GetChild(i).gameObject;
        }
        // chatCount holds the last line index for each segment; -1 is the start marker, so segment
        // 1 covers lines 0–6 and segment 2 covers 7–10.
        chatCount = new int[3];
        chatCount[0] = -1;
        chatCount[1] = 6;
        chatCount[2] = 10;
    }

    void Start()
    {
        //스테이지 진입 인트로 대사,
        talkSystem.SetEventText(1);
        talkSystem.SetTalkCount(chatCount);
    }

    void Update() {
        Talking();
    }

    //유니티 제공 함수---------------------------------------

    //인트로에서 벽으로 날아가는 레아 연출은 2초
    //연출이 끝나면 대사 대기
    //대사가 시작되고 대사가 끝나면 화면 암전
    //화면은 완전히 암전되고 0.5초 뒤에 이벤트 오브젝트 교체
    //이벤트 오브젝트의 애니메이션이 끝나고 대사를 진행
    void Talking()
    {
        if (state==0)
        {
            delay += Time.deltaTime;
            if (delay > 2f)
            {
                if(!talkSystem.gameObject.activeSelf)
                {
                    talkSystem.gameObject.SetActive(true);
                }
                delay = 0;
                state = -1;
            }
        }
        else if (state == 1)
        {
            // The object swap waits until the fade-out has finished and then a further 0.5
            // seconds.
            if(!fadeOut.GetOn())
            {
                delay += Time.deltaTime;
                if (delay > 0.5f)
                {
                    //오브젝트 교체
                    EventObj();
                    delay = 0;
                }
            }
        }
        else if(state == 2)
        {
            delay += Time.deltaTime;
            if(delay > 3f)
            {
                //오브젝트 애니메이션
                //화면 밝아짐
                //대사는 밝아진 후 가능
                EventOn();
                delay = 0;
            }
        }
        else if(state == 3)
        {
            delay += Time.deltaTime;
            if(delay > 3f)
            {
                SingletonOBJ<SceneSystem>._instence.SetSceneName("Tutorial");
                state = -1;
            }
        }
        else if (state == -1)
        {
            // Line 11 lies past the last segment end of 10, so this stops the mark animation once
            // the final line has been reached.
            if(talkSystem.textSaveCotroller.GetLine() == 11 && markAnimator.GetInteger("Play") == 1)
            {
                markAnimator.SetInteger("Play", 0);
            }
            // Without moving to another state, FadeOn would run every frame while the dialogue end
            // holds; setting state to 1 or 3 stops that.
            if (talkSystem.GetTalkEnd())
            {
                //현재 이벤트는 대사가 끝나면 바로 페이드인-> 아웃이 되는데
                //이 함수는 다른 이벤트에서 더 늘어나도 이 함수를 재활용하지 않고 새롭게 함수를 작성
                FadeOn();
            }
        }
    }

    public void FadeOn()
    {
        // Only two event objects exist, so currentEventNum must never go past 1 before EventObj
        // indexes the array.
        previousEventNum = currentEventNum;
        fadeOut.ChangeFade();
        currentEventNum += 1;
        //대사 진행
        if (talkSystem.ChatEndCheck())
        {
            state = 3;
        }
        else
        {
            state = 1;
        }
    }

    public void EventObj()
    {
        //밝아짐
        fadeOut.ChangeFade();
        eventObj[previousEventNum].SetActive(false);
        eventObj[currentEventNum].SetActive(true);
        state = 2;
    }

    public void EventOn()
    {
        markAnimator.SetInteger("Play", 1);
        rea.gameObject.SetActive(true);
        state = 0;

        talkSystem.NextTalk();
        talkSystem.NextChat();
        talkSystem.SetTalking(0);

        talkSystem.ChangeImage();
    }
}
