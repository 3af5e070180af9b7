/*
 * Places the first four child UI elements around a point and reveals them one at a time.
 * SetCityBoom sets their positions on a circle of radius 100 and turns on the sequence. Update
 * then activates one child every 0.3 seconds until four are shown, and then clears on. This code
 * only switches children on, never off, and there must be at least four children.
 */
using UnityEngine;

public class CityBoomEffect : MonoBehaviour
{
    private float x;
    private float y;
    private float r;
    private float angle;
    private float segments;
    private RectTransform rectTransform;
    private Vector3 segmentPostion;
    private int boomEffect_Count;
    public RectTransform[] boomEffect;

    private float delay;
    private bool on;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        boomEffect = new RectTransform[transform.childCount];
        for (int i = 0; i < transform.childCount; ++i)
            boomEffect[i] = transform.GetChild(i).GetComponent<RectTransform>();
    }
    void Start ()
    {
        r = 100;
        segments = 21;
        angle = 20;
        boomEffect_Count = 0;
    }
	
	void Update ()
    {
		if(on)
        {
            delay += Time.deltaTime;
            // delay was zeroed in SetCityBoom, so the first child appears just over 0.3 seconds
            // after the call.
            if(delay > 0.3f && boomEffect_Count < 4)
            {
                boomEffect[boomEffect_Count].gameObject.SetActive(true);
                delay = 0;
                ++boomEffect_Count;
            }
            else if(boomEffect_Count >= 4)
            {
                on = false;
            }
        }
	}
    public bool GetOn()
    {
        return on;
    }
    public void SetCityBoom(Vector3 pt)
    {
        delay = 0;
        boomEffect_Count = 0;
        for(int i = 0; i < 4; ++i)
        {
            x = Mathf.Cos(Mathf.Deg2Rad * angle) * r;
            y = Mathf.Sin(Mathf.Deg2Rad * angle) * r;
            // segments / 3 + 1 is 21 / 3 + 1 = 8, so each child moves angle on by 8 × 360 / 21 ≈
            // 137.1 degrees. Starting at 20, the four children sit near 20, 157, 294 and 71
            // degrees. angle is never reset, so the next call carries on from where this one
            // stopped.
            for (int j = 0; j < segments / 3 + 1; ++j)
                angle += 360 / segments;
            segmentPostion.Set(pt.x + x, pt.y + y, 0);
            boomEffect[i].anchoredPosition = segmentPostion;
        }
        on = true;
    }
}
