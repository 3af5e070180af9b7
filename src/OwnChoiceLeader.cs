/*
 * A pointer press on a slot that holds a character makes the parent OwnSqud choose this slot's
 * number.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OwnChoiceLeader : OwnChoice, IPointerDownHandler
{

    private OwnSqud ownSqud;

    private void Start()
    {
        // The parent must carry an OwnSqud component, or InputButton fails.
        ownSqud = transform.parent.GetComponent<OwnSqud>();
    }

    public override void InputButton()
    {
        if(haveChar)
            ownSqud.ChoiceSqud(num);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        InputButton();
    }
}
