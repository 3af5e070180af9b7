using UnityEngine;

public class ObjActiveOff : MonoBehaviour {

	public float d_time;

	float delay;
	bool on;
	Animator animator;

	void OnEnable()//활성화 될때 호출
	{
		delay = 0f;
	}

	// Update is called once per frame
	void Update()
	{
		// The countdown only runs while "on" is false, so NotOff(true) keeps the object shown with
		// no timeout.
		if(!on)
		{ 
			delay += Time.deltaTime;
			// Strict comparison: with d_time of 0 the object still survives the first frame.
			if (delay > d_time)
			{
				delay = 0f;
					gameObject.SetActive(false);
			}
		}
	}

	public void SetOff()//외부에서 started당시 시간 초기화 및 비활성
	{
		on = false;
		delay = 0f;
			gameObject.SetActive(true);
	}
	public void SetOff(float _delay)	//외부에서 딜레이 시간 바꿔 초기화후 비활성
	{
		on = false;
		d_time = _delay;
		delay = 0f;
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Animator is fetched lazily because this can be called before the object was ever enabled.
	/// </summary>
	public void NotOff(bool _on)		//외부에서 on/off 시키는 함수
	{
		if (animator == null)
			animator = GetComponent<Animator>();
		gameObject.SetActive(_on);
		on = _on;
		if (on)
		{
			animator.Play("BarIdle2");
		}
		else
		{
			animator.Play("BarIdle");
		}
	}
	

}
