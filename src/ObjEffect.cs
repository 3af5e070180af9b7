/*
 * Pulses the object's scale between zero and currentScale: FadeDie lerps addScale across scaleTime
 * seconds, and at either end SetChange reverses start and end and restarts the sweep.
 */
using UnityEngine;

public class ObjEffect : MonoBehaviour {

	public float addScale;
	public float time;
	public float scaleTime;
	public float start; 
	public float end; 
	public Vector2 currentScale;
	// Use this for initialization
	void Start () {
		scaleTime = 0.8f;
		start = 0.0f;
		end = 1.0f;
		currentScale = Vector2.one;
	}
	
	// Update is called once per frame
	void Update () {
		FadeDie();
	}

	public void FadeDie()
	{
		if (addScale > 0 && addScale < 1)
		{
			// Lerp clamps time at 1, so addScale lands exactly on end, which the else branch then
			// catches.
			time += Time.deltaTime / scaleTime;
			addScale = Mathf.Lerp(start, end, time);

			transform.localScale = currentScale * addScale;
		}
		else if (addScale == 0 || addScale == 1)
		{
			SetChange();
		}
	}
	
	void SetChange()
	{
		float temp = start;
		start = end;
		end = temp;
		time = 0;
		if (addScale == 0)
		{
			// Nudging addScale off the exact endpoint lets the next frame take the lerp branch
			// again.
			addScale = 0.01f;
		}
		else if (addScale == 1)
		{
			addScale = 0.99f;
		}
	}
}
