/*
 * A sprite that drifts along its local right axis while slowing down, then fades out and turns
 * itself off. SetColor starts it. OnDisable puts the colour and timer back so the object can be
 * reused.
 */
using UnityEngine;

public class RushEffect : MonoBehaviour
{
	private SpriteRenderer sprite;
	private Material material;

	public float delay;

	public bool on;

	public float time;

	public float start;
	public float end;

	float outValue;

	public float speed;
	public Color c;

	public float currentSpeed;

	private Color fadeColor;
	private Color CurrentColor;

	private void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
		material = sprite.material;
		material.SetColor("_Color", c);
		start = 1.0f;
		end = 0.0f;
		CurrentColor = sprite.color;
		fadeColor = CurrentColor;
	}

	private void OnDisable()
	{
		on = false;
		time = 0.0f;
		sprite.color = CurrentColor;
		fadeColor = CurrentColor;
	}

	private void Update()
	{
		if (on)
		{
			// currentSpeed is four times the starting speed, so speed reaches zero after 0.25
			// seconds and then goes negative, which moves the sprite the other way.
			speed -= Time.deltaTime * currentSpeed;
			transform.position += transform.right * (speed * 0.01f) * Time.deltaTime;
			FadeDie();
		}
	}

	public void SetColor(Sprite _sprite,Color color, Vector3 pt, Vector3 rt, float _speed)
	{
		sprite.sprite = _sprite;
		transform.position = pt;
		transform.eulerAngles = rt;
		material.SetColor("_Color", color);
		on = true;
		speed = _speed;
		gameObject.SetActive(true);
		// Starting just under 1 puts outValue inside the fade range, so FadeDie begins fading on
		// the first frame.
		outValue = 0.99f;
		currentSpeed = speed * 4.0f;
	}

	public void FadeDie()
	{
		if(outValue > 0.0f && outValue < 1.0f)
		{
			// time grows by deltaTime / 0.3, so the fade lasts about 0.3 seconds.
			time += Time.deltaTime / 0.3f;

			// Mathf.Lerp clamps time to 1, so outValue reaches exactly 0, and the next frame takes
			// the branch that hides the object.
			outValue = Mathf.Lerp(start, end, time);
			fadeColor.a = outValue;
			sprite.color = fadeColor;
		}
		else if(outValue == 0)
		{
			gameObject.SetActive(false);
		}
	}
}
