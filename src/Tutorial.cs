/*
 * Shows one tutorial speech bubble at a time above a world object. SetTutorial with a transform
 * fills the text through TutorialText and starts following that transform. Further requests are
 * ignored until TutoTalkEnd hides the bubble.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : SingletonOBJ<Tutorial>
{
    TutorialText tutorialText;
    public Transform tutoObj;
    public Text tutoText;

    public RescueManager rescueManager;

    bool tutoOn;


    private void Awake()
    {
        tutorialText = transform.GetChild(0).GetComponent<TutorialText>();
    }

    void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(tutoText);
    }

    private void Update()
    {
        if (tutoOn)
        {
            TutorialInGameUpdate();
        }
    }

    public void SetTutorial(int num, Transform _t)
    {
        if (!tutoOn)
        {
            TutorialStart(num);
            t = _t;
        }
    }

    public bool GetTutoOn()
    {
        return tutoOn;
    }

    public void TutorialStart(int num)
    {

        tutoObj.gameObject.SetActive(true);
        // Passes the SetTutorial(int) overload, which is the one that fills tutoText.
        TutorialCall(SetTutorial, num);
        tutoOn = true;

    }
    public Transform t;

    float delay;
    Vector3 pt;
    public void TutorialInGameUpdate()
    {
        // Converts the point 0.5 above the target into screen coordinates each frame, so the
        // bubble tracks the target as the camera moves.
        pt = t.position;
        pt.y += 0.5f;

        tutoObj.position = Camera.main.WorldToScreenPoint(pt);
    }

    public void TutoTalkEnd()
    {
        tutoOn = false;
        tutoObj.gameObject.SetActive(false);
        return;
    }

    public void TutorialCall(CallBack.CallBackInt callBackInt, int num)
    {
        callBackInt(num);
    }

    public void SetTutorial(int num)
    {
        tutoText.text = tutorialText.GetTutoText(num);
    }
}
