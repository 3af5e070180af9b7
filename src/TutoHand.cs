/*
 * Places this pointer 150 units above a target transform, shows it, and hides it after ten
 * seconds. The target is either the tutoObj entry at the stored index n, set through SetNum, or a
 * transform passed in directly; each placement restarts the timer.
 */
using UnityEngine;

public class TutoHand : SingletonOBJ<TutoHand>
{
    public Transform[] tutoObj;
    Vector3 pt = default;
    float delay;

    int n = default;

    public void SetPosition()
    {
        // A negative n makes this call do nothing; n starts at 0, the first tutoObj.
        if (n > -1)
        {
            delay = 0;
            pt.Set(0, 150, 0);
            transform.SetParent(tutoObj[n]);
            transform.localPosition = pt;
            SetActive(true);
        }
    }
    private void Update()
    {
        // Update runs only while the object is active, so the ten-second count covers the time
        // since the last placement.
        delay += Time.deltaTime;

        if (delay > 10)
        {
            delay = 0;
            SetActive(false);
        }
    }

    public void SetPosition(Transform t)
    {
        delay = 0;
        pt.Set(0, 150, 0);
        transform.SetParent(t);
        transform.localPosition = pt;
        SetActive(true);
    }
    public void SetActive(bool on)
    {
        gameObject.SetActive(on);
    }

    public void SetNum(int num)
    {
        n = num;
    }

    public int GetNum()
    {
        return n;
    }
}
