/*
 * Shows a "DAY" title card over an image: it waits, snaps to opaque, then fades the image and text
 * together and deactivates itself. on holds the state: -1 while waiting, 0 while fading, 1 when
 * done. SetDayText starts the sequence; after waitTIme seconds, Change makes both opaque, the
 * stored callback runs once, and the fade branch begins.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeUI : MonoBehaviour
{
    float fadeTime;         // fade 시간

    float start;            // 시작 밝기
    float end;              // 끝 밝기
    public float time;      // 시간을 누적시켜 시간에 따라
                            // 밝기를 변경시킨다.
    public int on;

    Image fadeImage;        // fade 효과를 만들 plane.
    Color fadeColor;
    float alpha;
    float waitTIme;
    Color textColor;
    public Text t;

    CallBack.CallBackVoid callBackVoid;

    private void Awake()
    {
        fadeImage = GetComponent<Image>();
        start = 1.0f;
        end = 0.0f;
        // This value is replaced by 0.2 in Change before any fade runs.
        fadeTime = 4.6f;
        time = 0.0f;
        alpha = 0.99f;

        fadeColor = fadeImage.color;
        textColor = t.color;

        on = -1;
    }

    private void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(t);
    }

    private void Update()
    {
        if(on == -1)
        {
            // 시간적 여유를 주고
            time += Time.deltaTime;
            if (time > waitTIme)
            {
                // Change sets on to 0, so this waiting branch runs only once. Clearing the
                // callback makes it fire once per SetDayText.
                Change();
                if(callBackVoid != null)
                {
                    callBackVoid();
                    callBackVoid = null;
                }
            }
        }else if(on == 0)
        {
            // 색의 변동이 있을때만 실행시킴
            if (alpha < 1.0f && alpha > 0.0f)
            {
                time += Time.deltaTime;

                // The first 2 seconds of the fading state hold full opacity. After that, time
                // gains deltaTime plus deltaTime divided by fadeTime each frame, and Lerp uses
                // time minus 2. With fadeTime 0.2 that is 6 units per second, so the fade takes
                // about a sixth of a second.
                if(time>2.0f)
                {
                    time += Time.deltaTime / fadeTime;
                    alpha = Mathf.Lerp(start, end, time-2.0f);
                    fadeColor.a = alpha;
                    fadeImage.color = fadeColor;

                    textColor.a = alpha;
                    t.color = textColor;
                }
            }
            else if( alpha == 0.0f ) // 반복 시키면 true
            {
                alpha = 0.01f;
                gameObject.SetActive(false);
                on = 1;
            }
            else if(alpha == 1.0f)
            {
                on = 1;
                alpha = 0.99f;
                ResetChange();
            }
        }
    }

    void ResetChange()
    {
        start = 1.0f;
        end = 0.0f;
        time = 0.0f;
    }

    void Change()
    {
        alpha = 0.99f;
        start = 1.0f;
        end = 0.0f;
        fadeTime = 0.2f;
        time = 0.0f;

        fadeColor.a = 1.0f;
        fadeImage.color = fadeColor;

        textColor.a = 1.0f;
        t.color = textColor;

        on = 0;
    }

    // day 설정
    public void SetDayText(CallBack.CallBackVoid _callBackVoid, string day, float _waitTime = 1.0f)
    {
        callBackVoid = _callBackVoid;
        gameObject.SetActive(true);
        waitTIme = _waitTime;
        time = 0.0f;
        // The image starts transparent during the wait. _waitTime defaults to one second.
        fadeColor.a = 0.0f;
        fadeImage.color = fadeColor;
        on = -1;
        t.text = "DAY " + day;
    }

}
