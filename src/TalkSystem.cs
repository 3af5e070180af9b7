/*
 * Runs a two-sided conversation: ChatSystem wraps one panel (portrait, name and line texts, next
 * button, animator), and TalkSystem switches between two such panels while textSaveCotroller fills
 * whichever panel's texts SetText last gave it. chatCount holds line boundaries, so segment count
 * covers lines chatCount[count-1]+1 through chatCount[count]. SetTalkCount must run before the
 * object is enabled, because OnEnable starts segment 1 on panel 0. After that, Update shows the
 * next button once GetTalk returns false, NextButton or SkipButton call Next, and half a second
 * later NextChat moves the text onto the chosen panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatSystem : MonoBehaviour
{
    private Animator animator;
    private GameObject nextButton;
    private Image showImage;
    private Text _name;
    private Text _talk;

    public Button btn;

    /// <summary>
    /// Finds the UI by child order: 0 portrait, 2 name text, 3 line text, 4 next button, so
    /// reordering the children breaks these lookups. Start passes _name and _talk to GetFont, so
    /// TalkSystem.Awake calls this first.
    /// </summary>
    public void Init()
    {
        animator = GetComponent<Animator>();
        _name = transform.GetChild(2).GetComponent<Text>();
        _talk = transform.GetChild(3).GetComponent<Text>();
        nextButton = transform.GetChild(4).gameObject;
        showImage = transform.GetChild(0).GetComponent<Image>();
    }

    void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(_name);
        Singleton<LanguageManager>._instence.GetFont(_talk);
    }

    private void OnDisable()
    {
        SingletonOBJ<ConvenientFunction>._instence.DelLastEnterButtonFunc(btn);
    }

    public void OffChat()
    {
        gameObject.SetActive(false);
    }

    public void OnChat()
    {
        gameObject.SetActive(true);

        OnNextButton(false);

        SetAni(0);
    }

    /// <summary>
    /// Update calls this with true on every frame while GetTalk is false, so AddEnterButtonFunc
    /// runs repeatedly for the same btn until Next hides the button.
    /// </summary>
    public void OnNextButton(bool on)
    {
        nextButton.SetActive(on);


        if (on)
        {
            SingletonOBJ<ConvenientFunction>._instence.AddEnterButtonFunc(btn);
        }
        else
        {
            SingletonOBJ<ConvenientFunction>._instence.DelLastEnterButtonFunc(btn);
        }
    }

    public void SetAni(int num)
    {
        animator.SetInteger("Dir", num);
    }

    public void SetImage(Sprite sprite)
    {
        showImage.sprite = sprite;
    }

    public Text GetNameText()
    {
        return _name;
    }

    public Text GetTalkText()
    {
        return _talk;
    }
}




public class TalkSystem : MonoBehaviour
{
    public Sprite[] humanImage;
    public TextSaveCotroller textSaveCotroller;

    /// <summary>
    /// Two panels taken from children 0 and 1; num (0 or 1) picks the active one, and changeNum (1
    /// or -1) drives the flip in ChangTaker.
    /// </summary>
    ChatSystem[] chatSystems;

    int num;
    int count;

    int[] chatCount;

    int previousNum;

    TalkEvent talkEvent;

    public int talk_ID;
    public GameObject skipButton;

    float delay;

    bool on;

    //챕터 마지막 대화인지 체크 

    public bool talkEnd;

    int changeNum;

    void Awake()
    {
        chatSystems = new ChatSystem[2];

        for (int i = 0; i < 2; i++)      
        {
            chatSystems[i] = transform.GetChild(i).GetComponent<ChatSystem>();
            chatSystems[i].Init();
        }

        talkEvent = transform.parent.GetComponent<TalkEvent>();

        changeNum = 1;
    }

    /// <summary>
    /// Each enable restarts at segment 1 on panel 0; SetTalking then reads chatCount[0] and
    /// chatCount[1], so chatCount must hold at least two entries by now.
    /// </summary>
    void OnEnable()
    {
        changeNum = 1;

        count = 1;

        num = 0;

        chatSystems[num].OnChat();

        textSaveCotroller.SetText(chatSystems[num].GetNameText(), chatSystems[num].GetTalkText());

        SetTalking(talk_ID);

        ChangeImage();

        skipButton.SetActive(true);
    }

    public void OffTalkSystem()
    {
        gameObject.SetActive(false);

        chatSystems[0].OffChat();
        chatSystems[1].OffChat();
    }

    public void SetEventText(int num)
    {
        InitCount();

        // Stored zero-based: SetEventText(14) gives talk_ID 13, the id_num that Text_Event14
        // registers, while the unchanged num goes to GetTextEventScript.
        talk_ID = num - 1;

        textSaveCotroller.GetTextEventScript(num);
    }

    public void SetTalkCount(int[] arr)
    {
        chatCount = arr;
        num = 0;
    }

   

    // Update is called once per frame
    void Update()
    {
        // Next sets on; after more than 0.5 s of scaled time NextChat runs once and the flag
        // clears. While timeScale is 0, delay does not grow, so the switch waits.
        if (on)
        {
            delay += Time.deltaTime;

            if(delay > 0.5f)
            {
                NextChat();
                delay = 0f;
                on = false;
            }
        }
        else if (!on && !textSaveCotroller.GetTalk())
        {
            chatSystems[num].OnNextButton(true);

        }
    }

    public void SetTalking(int _id)
    {
        textSaveCotroller.Set_IDNumber(_id, chatCount[count-1]+1, chatCount[count],true);
    }

    public void NextButton()
    {
        if(textSaveCotroller.GetTalk() == false && Time.timeScale != 0)
        {
            Next();
        }
    }

    public void Next()
    {
      
        chatSystems[num].OnNextButton(false);

        // While GetLine is still within the segment (<= chatCount[count]), a new speaker plays Dir
        // 1 on the current panel and flips num, and the same speaker plays Dir 2 and keeps the
        // panel; both start the 0.5 s wait. Past the end of the segment neither branch runs, so
        // NextChat does not follow.
        if (textSaveCotroller.GetLine() <= chatCount[count] && textSaveCotroller.GetSameTalker() == false)
        {
            chatSystems[num].SetAni(1);
            ChangTaker();
     
            on = true;
        }
        else if (textSaveCotroller.GetLine() <= chatCount[count] && textSaveCotroller.GetSameTalker() == true)
        {
            chatSystems[num].SetAni(2);

            on = true;
        }


        // This is the flag GetTalkEnd reports; NextTalk and InitCount clear it again.
        if (textSaveCotroller.Get_Talk_End() == true)
        {
            chatSystems[num].SetAni(1);

            talkEnd = true;
        }

        // Clears the panel that num now points to; after a flip this is the incoming panel, which
        // stays empty until NextChat hands its texts to textSaveCotroller.
        chatSystems[num].GetNameText().text = "";
        chatSystems[num].GetTalkText().text = "";

    }

    public void InitCount()
    {
        count = 1;
        talkEnd = false;
        
    }

    public bool GetTalkEnd()
    {
        return talkEnd;
    }

    /// <summary>
    /// Starts the next segment: clears both end flags, saves the current panel in previousNum,
    /// flips the panel, then increments count so the next SetTalking reads the following pair in
    /// chatCount.
    /// </summary>
    public void NextTalk()
    {
        textSaveCotroller.Set_Talk_End(false);
        talkEnd = false;
        previousNum = num;

        ChangTaker();

        count++;
        
    }

    void ChangTaker()
    {
        // changeNum starts at 1 after Awake or OnEnable, so the first call gives -1 and panel 1,
        // and the second gives 1 and panel 0.
        changeNum *= -1;

        if (changeNum == 1)
        {
            num = 0;
        }
        else if (changeNum == -1)
        {
            num = 1;
        }
    }


    public bool ChatEndCheck()
    {
        bool chatEnd = false;

        if (textSaveCotroller.GetLine() == chatCount[chatCount.Length-1]+1)
        {
            chatEnd = true;
        }

        return chatEnd;
    }

    public void ChangeImage()
    {
        chatSystems[num].SetImage(humanImage[GetImageNumber()]);
    }

    public void OnChat(int _num)
    {
        chatSystems[_num].OnChat();
    }

    public void NextChat()
    {
        // Points textSaveCotroller at the active panel's texts, marks talking and updates the
        // portrait before showing the panel, which hides its next button and resets Dir to 0.
        textSaveCotroller.SetText(chatSystems[num].GetNameText(), chatSystems[num].GetTalkText());
        OnChat();
        chatSystems[num].OnChat();
    }

    public void OnChat()
    {
        textSaveCotroller.SetTalk(true);
        
        ChangeImage();
    }

    public void SkipButton()
    {
        // Unlike NextButton, this does not check GetTalk: Skip is called first, and then Next runs
        // as it does for a normal advance.
        if(Time.timeScale != 0)
        {
            textSaveCotroller.Skip();
            Next();

        }
    }

    /// <summary>
    /// Compares show_Name.text with fixed speaker literals, replaces a match with the localized
    /// value for its key, and returns the humanImage index, 0 to 10. Text that matches no branch is
    /// left unchanged and returns 0, the same index the Headquarters branch uses.
    /// </summary>
    public int GetImageNumber()
    {
        int imageNumber = 0;

        if (textSaveCotroller.show_Name.text == "본부")
        {
            imageNumber = 0;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Headquarters");
          
        }
        else if (textSaveCotroller.show_Name.text == "분대장")
        {
            imageNumber = SetRecentlyLeader(imageNumber); 
        }
        else if (textSaveCotroller.show_Name.text == "마크")
        {
            imageNumber = 1;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader1");
        }
        else if (textSaveCotroller.show_Name.text == "레아")
        {
            imageNumber = 2;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Rea");
        }
        else if (textSaveCotroller.show_Name.text == "조종사")
        {
            imageNumber = 3;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Pilot");
        }
        else if(textSaveCotroller.show_Name.text == "케이트")
        {
            imageNumber = 4;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader2");
        }
        else if (textSaveCotroller.show_Name.text == "딘")
        {
            imageNumber = 5;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader3");
        }
        else if (textSaveCotroller.show_Name.text == "수지")
        {
            imageNumber = 6;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader4");
        }
        else if (textSaveCotroller.show_Name.text == "터브")
        {
            imageNumber = 7;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader5");
        }
        else if (textSaveCotroller.show_Name.text == "니아")
        {
            imageNumber = 8;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader6");
        }
        else if (textSaveCotroller.show_Name.text == "외계인 레아")
        {
            imageNumber = 9;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("A_Rea");
        }
        else if (textSaveCotroller.show_Name.text == "토니")
        {
            imageNumber = 10;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Tony");
        }

        return imageNumber;
    }

    /// <summary>
    /// Chooses by attendLeader[0]: 0 or below gives image 1 with Leader1, 1 gives 4 with Leader2,
    /// and so on up to 5, which gives 8 with Leader6. Any other value returns _num unchanged (0
    /// from GetImageNumber) and leaves show_Name as it is. Example: attendLeader[0] = 3 returns 6
    /// and shows the Leader4 value.
    /// </summary>
    int SetRecentlyLeader(int _num)
    {
        if (Singleton<GameInfo>._instence.attendLeader[0] <= 0)
        {
            _num = 1;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader1");
        }
        else if (Singleton<GameInfo>._instence.attendLeader[0] == 1)
        {
            _num = 4;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader2");
        }
        else if (Singleton<GameInfo>._instence.attendLeader[0] == 2)
        {
            _num = 5;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader3");
        }
        else if (Singleton<GameInfo>._instence.attendLeader[0] == 3)
        {
            _num = 6;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader4");
        }
        else if (Singleton<GameInfo>._instence.attendLeader[0] == 4)
        {
            _num = 7;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader5");
        }
        else if (Singleton<GameInfo>._instence.attendLeader[0] == 5)
        {
            _num = 8;
            textSaveCotroller.show_Name.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader6");
        }

        return _num;
    }

    public void OffAllChat()
    {
        chatSystems[0].OffChat();
        chatSystems[1].OffChat();
    }
}
