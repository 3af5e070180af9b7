/*
 * Makes one slot that reports to the ChoiceData on its parent. A pointer press or InputButton
 * calls SetCharacter with this slot's num, but only after SetHaveChar has marked the slot as
 * holding a character that is not used. SetHaveChar and SetLevel write the level text. A used slot
 * gets the grey sprite and shows its mission text. Update copies the world position into pt every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Choice : ButtonBase,IPointerDownHandler
{
    public Image choice;
    public int num;
    ChoiceData choiceData;
    Image myImage;
    Text levelText;
    Text missionText;
    bool haveChar;
    Color color = Color.white;
    public Vector3 pt;
    public Sprite graySprite;
    bool use;
    void Awake()
    {
        // The ChoiceData must sit on the parent, and the children must be ordered as image, choice
        // overlay, level text, mission text.
        choiceData = transform.parent.GetComponent<ChoiceData>();
        choice = transform.GetChild(1).GetComponent<Image>();
        levelText = transform.GetChild(2).GetComponent<Text>();
        missionText = transform.GetChild(3).GetComponent<Text>();
        myImage = transform.GetChild(0).GetComponent<Image>();
        // The mission text is drawn opaque white once SetHaveChar shows it.
        missionText.color = color;
    }
 
    void Update()
    {
        pt = transform.position;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        InputButton();
    }

    public override void InputButton()
    {
        if (haveChar && !use)
        {
            choiceData.SetCharacter(num);
        }

    }

    public void SetColor(Sprite _image,bool on)
    {
        // Sets the overlay sprite and shows or hides it in one call.
        choice.sprite = _image;
        choice.gameObject.SetActive(on);
    }

    public void SetImage(Color color)
    {
        myImage.color = color;
    }

    public void SetHaveChar(bool on, bool _use, int level)
    {
        use = _use;
        // This method only switches the grey sprite and mission text on; passing false later does
        // not restore them.
        if (use)
        {
            myImage.sprite = graySprite;
            missionText.gameObject.SetActive(true);
        }

        haveChar = on;
        // With no character the level text keeps whatever it showed before.
        if(on)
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
