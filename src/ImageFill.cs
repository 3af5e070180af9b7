/*
 * Animates an Image fill between two fractions, with the child ImageFill acting as a trailing bar.
 * The setters take percentages and scale them by 0.01. on selects the mode: -1 idle, 0 initial
 * fill, 1 second segment queued, 2 animating a set range. Past waitTime, Update calls SetCityHp
 * every frame; it lerps value from start to end and chains the queued segment.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFill : MonoBehaviour
{
	Image myImage;
	float time;
	float maxTime;
	float waitTime;
	public int on;
	Text text;
	public float start;
	public float end;
	public float value;
	public float destroyValue;
	public int num;

	private void Awake()
	{
		myImage = transform.GetChild(num).GetComponent<Image>();
	}

	private void Update()
	{
		if (on >= 0)
		{
			time += Time.deltaTime;
			if (time > waitTime)
			{
				SetCityHp();
			}
		}
	}

	public void SetCityHp()
	{
		if ((value > 0 && value < end) || (value < start && on == 2))
		{
			// Update also adds deltaTime, so the lerp parameter time - waitTime rises at 1 +
			// 1/maxTime per second, and Mathf.Lerp clamps it to 0..1.
			time += Time.deltaTime / maxTime;
			value = Mathf.Lerp(start, end, time - waitTime);
			myImage.fillAmount = value;
			return;
		}
		else if (value == 0 || value == end)
		{
			// Reaching the target stops the animation unless SetNextFill queued another segment.
			if (on != 1)
			{
				on = -1;
			}
		}
		if (value == end)
		{
			if (on == 1)
			{
				SetFill();
				on = 2;
			}
		}
	}

	public void SetText(int _hp)
	{
		if (text == null)
		{
			text = transform.GetChild(1).GetComponent<Text>();
		}
		text.text = _hp.ToString();
	}

	// 처음 세팅
	public void SetFill(float _waitTime, float _maxTime, float _hp)
	{
		if (myImage == null)
		{
			myImage = transform.GetChild(num).GetComponent<Image>();
		}
		value = 0.01f;
		myImage.fillAmount = 0f;
		time = 0f;
		waitTime = _waitTime;
		maxTime = _maxTime;
		start = 0f;
		// E.g. _hp 75 fills toward 0.75; value starts at 0.01 so the first branch of SetCityHp
		// applies.
		end = _hp * 0.01f;
		on = 0;
	}

	public void SetNextFill(float _hp)
	{
		waitTime = 0;
		destroyValue = _hp * 0.01f;
		on = 1;
	}

	public void SetPlusFill(float _start, float _end)
	{
		if (myImage == null)
		{
			myImage = transform.GetChild(num).GetComponent<Image>();
		}
		start = _start * 0.01f;
		myImage.fillAmount = start;
		value = start + 0.01f;
		transform.GetChild(0).GetComponent<ImageFill>().SetFillData(start, _end * 0.01f, 0.5f, 1f);
	}

	public void SetMinusFill(float _start, float _end)
	{
		if (myImage == null)
		{
			myImage = transform.GetChild(num).GetComponent<Image>();
		}
		myImage.fillAmount = _start * 0.01f;
		time = 0f;
		waitTime = 0.5f;
		maxTime = 2f;
		start = _start * 0.01f;
		end = _end * 0.01f;
		value = start - 0.01f;
		on = 2;
		transform.GetChild(0).GetComponent<ImageFill>().SetFillData(start, start, 0.5f, 1f);
	}

	public void SetFillData(float _start, float _end, float _waitTime, float _maxTime)
	{
		if (myImage == null)
		{
			myImage = transform.GetChild(num).GetComponent<Image>();
		}
		start = _start;
		end = _end;
		waitTime = _waitTime;
		maxTime = _maxTime;
		value = start - 0.01f;
		myImage.fillAmount = start;
		time = 0;
		on = 2;
	}

	void SetFill()
	{
		// Setting time back to waitTime restarts the lerp parameter at 0 for the new segment,
		// which runs from the old end to destroyValue.
		time = waitTime;
		start = end;
		end = destroyValue;
		value = start - 0.01f;
		transform.GetChild(0).GetComponent<ImageFill>().SetFillData(start, end, maxTime, maxTime);
	}
}
