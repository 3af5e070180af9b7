/*
 * Keeps this object hovering 0.08 units above a character for a set time, then switches it off.
 */
using UnityEngine;

public class Invincible : MonoBehaviour
{
    Transform charPt;
    bool on = false;
    float continueTime, delay;

    Vector3 pt;

    private void Update()
    {
        if (on)
        {
            pt = charPt.position;
            pt.y += 0.08f;
            transform.position = pt;
            delay += Time.deltaTime;
            if (delay > continueTime)
            {
                delay = 0;
                on = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calling this again while running changes the target and duration but keeps the elapsed
    /// delay.
    /// </summary>
    public void SetPosition(Transform obj, float t)
    {
        charPt = obj;
        continueTime = t;
        on = true;

    }
}
