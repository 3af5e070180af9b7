/*
 * Turns drags on an on-screen pad into horizontal movement for the tagged Player and an aim
 * direction for shootInPutPad. The handle follows the pointer within the pad's radius, and release
 * resets the handle, direction and aim; all of this is skipped while the player is BESHOT.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PadMoveInPut : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	Player player;
	RectTransform rect;
	Vector2 touch;
	float width;
	public RectTransform handle;
	Vector2 currentHandle;
	public ShootInPutPad shootInPutPad;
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
			shootInPutPad.SetAngle(touch);
			handle.anchoredPosition = currentHandle;
		}
	}
	public void OnDrag(PointerEventData eventData)
	{
		if (player.GetCurrentState() != (int)CurrentState.BESHOT)
		{
			// Half the pad width scales the rim to 1; offsets beyond it are normalized back to
			// length 1.
			touch = (eventData.position - (Vector2)rect.position) / width;

			if (touch.magnitude > 1.0f)
				touch.Normalize();
			handle.anchoredPosition = touch* width;
			if (touch.x < -0.05f)
				touch.x = -1.0f;
			else if (touch.x > 0.05f)
				touch.x = 1.0f;
			// The aim keeps the vertical part, which is zeroed only afterwards for movement, but
			// its x is already snapped to ±1 outside the 0.05 dead zone.
			shootInPutPad.SetAngle(touch);
			touch.y = 0.0f;
			player.SetDir(touch);
		}
	}
}
