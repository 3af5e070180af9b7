/*
 * Maps a two-axis stick to both aim and facing. Dragging sets a gun angle from the vertical offset
 * and passes a snapped horizontal value to SetDirection. Press and release start and stop the
 * shoot action the same way the button controls do. The offset is measured from the stick's centre
 * in units of half its width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;

public class ShootStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Player player;
    public float speed = 1.0f;
    
    RectTransform rect;
    Vector2 touch;
    float width;
    public RectTransform handle;
    Vector2 currentHandle;
    float r = 0.0f;
    
    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    void Start()
    {
        // currentHandle is the handle's rest position, restored on press and on release.
        currentHandle = handle.anchoredPosition;
        width = rect.sizeDelta.x * 0.5f;
    }

    void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
        {
            player.FSM().ChangeState(player.Action().SHOOT());
            player.targetCheck = true;
            player.SetTargetOn(true);
            player.SetAngle();
            player.SetGun(0f);
            handle.anchoredPosition = currentHandle;
            player.shotOn = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (player.GunType == TypeOfGun.SNIPERRIFLE && player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
            player.ShotBullet();
        player.shotOn = false;
        handle.anchoredPosition = currentHandle;
        player.SetGun(0f);

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT)
        {
            touch = (eventData.position - (Vector2)rect.position) / width;

            if (touch.magnitude > 1.0f)
                touch.Normalize();

            // The handle is placed from the clamped offset before x is snapped, so it follows the
            // finger exactly.
            handle.anchoredPosition = touch * width;

            // Outside a ±0.05 dead zone, x snaps to -1 or 1; inside it keeps its small value.
            // Example: a touch at (0.6, 0.8) puts the handle at 0.6 and 0.8 of the half width,
            // sets x to 1 and r to 72.
            if (touch.x < -0.05f)
                touch.x = -1.0f;
            else if (touch.x > +0.05f)
                touch.x = 1.0f;

            r = touch.y * 90.0f;
            player.SetAngle();
            if (180.0f == player.transform.eulerAngles.y)
            {
                r *= -1;
            }
            

            player.SetGun(r);
            player.SetDirection(touch.x);
        }
    }
}
