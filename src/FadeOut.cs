/*
 * After waitTime seconds, fades the attached Image's alpha from 1 to 0 and then stops. Calling
 * ChangeFade reverses the direction and restarts the fade. The alpha is seeded at 0.99 (or 0.01)
 * so that the in-range branch runs; once Lerp clamps at the end value, the finishing branch fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
    public float fadeTime;

    float start;      // 시작 밝기
    float end;          // 끝 밝기
    float time;     // 시간을 누적시켜 시간에 따라
                    // 밝기를 변경시킨다.
    Image fadeImage;    // fade 효과를 만들 plane.
    Color currentColor; // 시작 색
    Color fadeColor;    // 변경되는 색
    bool on;             // 지속적으로 변하는 것을 막음

    public float waitTime;  // fade 시작 시간
    private float delay;    // 지연시간


    void Awake()
    {
        fadeImage = GetComponent<Image>();
        start = 1.0f;
        end = 0.0f;
        time = 0.0f;

        currentColor = fadeImage.color;
        fadeColor = currentColor;
        fadeColor.a = 0.99f;

        on = true;
    }

    private void Update()
    {
        if(on == true)
        {
            delay += Time.deltaTime;

            if (delay > waitTime)
            {
                // 색의 변동이 있을때만 실행시킴
                if (fadeColor.a > 0.0f && fadeColor.a < 1.0f)
                {
                    // time rises by deltaTime divided by fadeTime, so a fade lasts fadeTime
                    // seconds. With fadeTime 2 at 60 fps, time grows by about 0.0083 per frame,
                    // and Lerp clamps so the alpha lands exactly on end.
                    time += Time.deltaTime / fadeTime;
                    fadeColor.a = Mathf.Lerp(start, end, time);
                    fadeImage.color = fadeColor;
                }
                else if (fadeColor.a == 0.0f || fadeColor.a == 1.0f) // 반복 시키면 true
                {
                    delay = 0.0f;
                    // ChangeFade sets on to true and the next line sets it back to false, so a
                    // finished fade sits idle with its direction reversed until ChangeFade is
                    // called from outside.
                    ChangeFade();
                    on = false;
                }
            }
        }
    }

    public void ChangeFade()
    {
        if (fadeColor.a == 0.0f)
        {
            start = 0.0f;
            end = 1.0f;
            time = 0.0f;
            // The alpha is nudged off the exact endpoint so that Update enters the lerp branch
            // instead of the finishing branch.
            fadeColor.a = 0.01f;
        }
        else if (fadeColor.a == 1.0f)
        {
            start = 1.0f;
            end = 0.0f;
            time = 0.0f;
            fadeColor.a = 0.99f;
        }

        on = true;
    }

    public bool GetOn()
    {
        return on;
    }

}
