/*
 * One slot in the owned-character grid: it holds the slot's number and type and shows an image,
 * level text and mission text from its first three children. When the slot is marked as in use, it
 * switches to a gray sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class OwnChoice : ButtonBase {

	Image myImage;
	Text levelText;
	Text missionText;
	public bool haveChar;
	Color color;
	public Sprite graySprite;
	public Vector3 pt;
	public int num;
	public int typeNum;
	bool use;
	void Awake () {
		levelText = transform.GetChild(1).GetComponent<Text>();
		missionText = transform.GetChild(2).GetComponent<Text>();
		myImage = transform.GetChild (0).GetComponent<Image> ();
	}
	public void SetNum(int _num, Sprite _image, int _imageNum,bool _use)
	{
		num = _num;
		myImage.sprite = _image;
		typeNum = _imageNum;
		use = _use;
		// In use overrides the sprite just assigned, so the gray one is what shows.
		if (use)
			myImage.sprite = graySprite;
		haveChar = true;
	}
	public void SetNum(int _num, Sprite _image, int _imageNum, bool _use, Sprite gray)
	{
		num = _num;
		myImage.sprite = _image;
		typeNum = _imageNum;
		use = _use;
		if (use)
			myImage.sprite = gray;
		haveChar = true;
	}

	public void SetEmpty()
	{
		transform.GetChild (0).gameObject.SetActive (false);
		haveChar = false;
	}

	public void SetImage(Color color)
	{
		myImage.color = color;
	}
	public void SetHaveChar(bool on, bool _use,int level)
	{
		use = _use;
		// In use also reveals the mission text.
		if (use)
		{
			myImage.sprite = graySprite;
			missionText.gameObject.SetActive(true);
		}
		haveChar = on;
		// Level text is written only for a held character.
		if (on)
		{
			levelText.text = level.ToString();
		}
	}
	public void SetLevel(int level)
	{
		levelText.text = level.ToString();
	}

	public bool UseCheck()
	{
		return use;
	}
	
	public bool GetHaveChar()
	{
		return haveChar;
	}
}
