/*
 * Sets the icon sprite on the first child's Image, caching that Image, and returns this object's
 * own Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameLife : MonoBehaviour
{
	Image unitImage;
	public void SetImage(Sprite _image)
	{
		if (unitImage == null)
		{
			unitImage = transform.GetChild(0).GetComponent<Image>();
		}
		unitImage.sprite = _image;
	}

	public Image GetMyImgae()
    {
		return GetComponent<Image>();
    }
}
