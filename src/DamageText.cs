/*
 * Floating text that holds still for 0.2 seconds and then rises at 0.5 units a second. OnDisable
 * clears the wait so the text starts over when reused.
 */
using UnityEngine;

public class DamageText : MonoBehaviour
{
    private float delay;
	
	void Start ()
    {
	}

    private void OnDisable()
    {
        delay = 0;
    }
    void Update ()
    {
        delay += Time.deltaTime;
        if (delay > 0.2f)
            this.transform.position += Time.deltaTime * 0.5f * Vector3.up;
	}
}
