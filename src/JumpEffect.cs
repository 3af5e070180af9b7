/*
 * A pooled sprite effect that SetColor launches; it drifts along its up axis at a slowing speed,
 * fades out over half a second and then deactivates. OnDisable restores the original color for
 * reuse.
 */
using UnityEngine;

public class JumpEffect : MonoBehaviour
{
	SpriteRenderer sprite;
	Material material;
	public bool on;
	public float speed;
	public float delay;
	public Color c;
	public float currentSpeed;
	public float time;
	public float start;
	public float end;
	float outValue;
	Color fadeColor;
	Color CurrentColor;

	private void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
		material = sprite.material;
		material.SetColor("_Color", c);
		start = 1f;
		end = 0f;
		CurrentColor = sprite.color;
		fadeColor = CurrentColor;
	}

	private void OnDisable()
	{
		on = false;
		time = 0f;
		sprite.color = CurrentColor;
		fadeColor = CurrentColor;

	}

	private void Update()
	{
		if (on)
		{
			// Speed drops by its starting value each second, so it reaches 0 after one second; the
			// 0.01 factor makes a speed of 100 move one unit per second at first.
			speed -= Time.deltaTime * currentSpeed;
			transform.position += transform.up * (speed * 0.01f) * Time.deltaTime;
			FadeDie();
		}
	}

	public void SetColor(Sprite _sprite, Color color, Vector3 pt, Vector3 rt, float _speed)
	{
		sprite.sprite = _sprite;
		transform.position = pt;
		transform.eulerAngles = rt;
		material.SetColor("_Color", color);
		on = true;
		speed = _speed;
		gameObject.SetActive(true);
		// Just under 1, so FadeDie's first branch runs.
		outValue = 0.99f;
		currentSpeed = speed;
	}

	//Fade Die
	public void FadeDie()
	{
		if (outValue > 0f && outValue < 1f)
		{
			time += Time.deltaTime / 0.5f;
			outValue = Mathf.Lerp(start, end, time);
			fadeColor.a = outValue;
			sprite.color = fadeColor;
		}
		else if (outValue == 0f)
		{
			gameObject.SetActive(false);
		}
	}
}
