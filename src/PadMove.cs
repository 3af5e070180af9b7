/*
 * Turns drags on an on-screen pad into horizontal movement for the tagged Player. The handle
 * follows the pointer within the pad's radius, and release resets the handle and direction; all of
 * this is skipped while the player is BESHOT.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PadMove : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	Player player;
	RectTransform rect;
	Vector2 touch;
	float width;
	public RectTransform handle;
	Vector2 currentHandle;
	public GameObject downJump;
	void Awake () {
		rect = GetComponent<RectTransform>();
	}
	
	void Start () {
		currentHandle = handle.anchoredPosition;
		width = rect.sizeDelta.x * 0.5f;
	}
	void OnEnable()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (downJump.activeInHierarchy) { downJump.SetActive(false); }
		// Pressing moves at once, without waiting for a drag.
		if (player.GetCurrentState() != (int)CurrentState.BESHOT)
			OnDrag(eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (player.GetDownCheck()) { downJump.SetActive(true); }
		if (player.GetCurrentState() != (int)CurrentState.BESHOT)
		{
			player.SetDir(Vector3.zero);
			touch = Vector2.zero;
			handle.anchoredPosition = currentHandle;
		}
	}
	public void OnDrag(PointerEventData eventData)
	{
		if (player.GetCurrentState() != (int)CurrentState.BESHOT)
		{
			// Dividing by half the pad width makes the rim 1; e.g. width 200 and a pointer 150 to
			// the right gives 1.5, normalized to 1, handle at 100.
			touch = (eventData.position - (Vector2)rect.position) / width;
			
			if (touch.magnitude > 1.0f)
				touch.Normalize();
			handle.anchoredPosition = touch* width;
			// Beyond 0.05 either way x snaps to full speed; inside that range the small value
			// passes through.
			if(touch.x<-0.05f)
			touch.x = -1.0f;
			else if(touch.x>0.05f)
				touch.x = 1.0f;
			touch.y = 0.0f;
			player.SetDir(touch);
		}
	}
}
