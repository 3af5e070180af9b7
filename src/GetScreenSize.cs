/*
 * Converts the screen height into units of a 1920-wide reference and, depending on dir, places the
 * RectTransform at the top or bottom edge or resizes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GetScreenSize : MonoBehaviour
{
	public float screenHeight;
	public RectTransform rectTransform;
	public float dir;

	private void Awake()
	{
		// E.g. 1280x720 gives ratio 1.5 and screenHeight 1080.
		float ratio = 1920f / Screen.width;
		screenHeight = ratio * Screen.height;
		rectTransform = GetComponent<RectTransform>();
	}

	void SetPosition()
	{
		if (dir == 0)
		{
			rectTransform.anchoredPosition = new Vector3(0f, (screenHeight * 0.5f) - 30f);
		}
		else if (dir == 1)
		{
			rectTransform.sizeDelta = new Vector2(screenHeight, 60f);
		}
		else if (dir == 2)
		{
			rectTransform.sizeDelta = new Vector2(screenHeight, 60f);
		}
		else if (dir == 3)
		{
			rectTransform.anchoredPosition = new Vector3(0f, -(screenHeight * 0.5f) + 30f);
		}
	}

}
