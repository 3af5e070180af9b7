/*
 * Makes one entry of a vertically scrolling list that can be picked by a tap but not by a drag. A
 * press records where it went down, dragging moves the transform given to SetScroll, and a release
 * picks the entry only if the pointer ends within 100 pixels of that point. SetNum must run before
 * any pick, since it supplies the ChoiceData_M that receives SetChacracter. Entries marked as used
 * show the grey sprite and never call it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChiceMercenarys : ButtonBase, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    ChoiceData_M choiceData;
    int num;
    Image myImage;
    int imageNum;
    Text text;
    Vector3 downPt;
    bool on;
    float moveSpeed = 1000f;
    Vector3 dir;
    public bool use;
    Transform scroll;

    public void SetScroll(Transform t)
    {
        scroll = t;
    }

    void Awake()
    {
        // Child 0 must hold the Image and child 1 the Text; a different child order breaks both
        // lookups.
        myImage = transform.GetChild(0).GetComponent<Image>();
        text = transform.GetChild(1).GetComponent<Text>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        downPt = eventData.position;
        on = true;

    }

    public void OnDrag(PointerEventData eventData)
    {
        // Zeroing x after normalizing keeps the scroll vertical, so a diagonal drag moves it less.
        // A direction of (0.6, 0.8) becomes (0, 0.8), and at 1000 per second and 0.016 s per frame
        // that moves 12.8 units.
        dir = (eventData.position - (Vector2)downPt).normalized;
        dir.x = 0f;
        scroll.position += dir * Time.deltaTime * moveSpeed;

        // The flag follows the pointer: more than 100 pixels away cancels the pick, and coming
        // back inside restores it. Exactly 100 leaves the flag as it was.
        if (Vector2.Distance(downPt, eventData.position) > 100f && on)
        {
            on = false;
        }
        else if (Vector2.Distance(downPt, eventData.position) < 100f && !on)
        {
            on = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!use && on)
        {
            choiceData.SetChacracter(transform.position, num, transform, imageNum);
        }
    }

    public void SetNum(int _num, ChoiceData_M choiceData_M, Sprite _image, int _imageNum, bool _use, Sprite graySprite)
    {
        num = _num;
        choiceData = choiceData_M;
        myImage.sprite = _image;
        imageNum = _imageNum;
        use = _use;
        if (use)
        {
            myImage.sprite = graySprite;
        }
    }

    public bool UseCheck()
    {
        return use;
    }

    public void SetLevel(string _level)
    {
        text.text = _level.ToString();
    }

    public override void InputButton()
    {
        // A button press sets the flag first, so it picks the entry whatever the last drag left
        // behind.
        on = true;
        if (!use && on)
        {
            choiceData.SetChacracter(transform.position, num, transform, imageNum);
        }

    }
}
