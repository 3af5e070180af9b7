/*
 * A squad-member slot that tells a tap from a drag. Pressing records the pointer, and dragging
 * scrolls the assigned scroll transform. Moving more than 100 pixels away cancels the pending
 * choice, and releasing picks the member only if it is still pending. SetScroll and SetOwnSqud
 * must be called before any drag or release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OwnChoiceMember : OwnChoice, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private OwnSqudMember ownSqudMembers;

    private Vector3 downPt;
    private bool on;
    private Vector3 dir;
    private Transform scroll;

    private Image slot;

    private float moveSpeed = 1000;

    private void Start() {
        slot = GetComponent<Image>();
    }

    public void SetSlot(Sprite _image)
    {
        // Fetches the Image here as well, since SetSlot may run before Start.
        if(slot == null) slot = GetComponent<Image>();

        slot.sprite = _image;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void SetScroll(Transform t)
    {
        scroll = t;
    }

    public void SetOwnSqud(OwnSqudMember _ownSqudMember)
    {
        ownSqudMembers = _ownSqudMember;
    }

    public override void InputButton()
    {
        on = true;
        if (haveChar && on)
            ownSqudMembers.ChoiceSqud(transform, num, typeNum);
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        downPt = eventData.position;
        on = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Normalized before x is cleared, so the vertical speed is scaled by the y part of the
        // drag direction.
        dir = (eventData.position - (Vector2)downPt).normalized;
        dir.x = 0;

        scroll.position += dir * Time.deltaTime * moveSpeed;

        // Beyond 100 pixels the press counts as a scroll; coming back within 100 re-arms the
        // choice, and exactly 100 leaves it as it was.
        if(Vector2.Distance(downPt, eventData.position) > 100 && on)
        {
            on = false;
        }
        else if (Vector2.Distance(downPt, eventData.position) < 100 && !on)
        {
            on = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (haveChar && on)
            ownSqudMembers.ChoiceSqud(transform, num, typeNum);
    }

    
}
