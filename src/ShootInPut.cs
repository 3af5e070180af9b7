/*
 * Turns a press and vertical drag on an on-screen fire button into the player's aim. A press puts
 * the player into its shoot action and records where the drag starts. Each drag maps the vertical
 * offset from that start, in units of half the track height, to a gun angle of up to ±90 degrees
 * and moves the handle to match. Release stops firing and recentres the handle. Every handler uses
 * the player found in OnEnable, so a Player-tagged object must exist when this component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;

public class ShootInPut : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler {
    Player player;
    public float speed = 1.0f;
    
    public Vector2 dir;
    public Vector2 currentHandle;
    RectTransform rect,backRect;
    public RectTransform handle;
    float r = 0.0f;
    public Vector2 setPosition;
    GameUI gameUI;

    public float height;

    public Transform aniButton;
    Animator buttonAni;

   

    void Awake()
    {
        gameUI = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameUI>();
        rect = GetComponent<RectTransform>();
        currentHandle = handle.anchoredPosition;
        backRect = transform.GetChild(0).GetComponent<RectTransform>();
        // Half the track's height serves twice: it is the drag distance for full tilt and the
        // handle's travel from its rest position.
        height = backRect.sizeDelta.y * 0.5f;
        buttonAni = aniButton.GetComponent<Animator>();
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
            setPosition = eventData.position;
            setPosition.x = rect.position.x;
            handle.anchoredPosition = currentHandle;
            player.shotOn = true;
            buttonAni.SetBool("Press", true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A sniper rifle fires once on release, and only when the player is neither hit nor dead.
        if (player.GunType == TypeOfGun.SNIPERRIFLE && player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
            player.ShotBullet();
        player.shotOn = false;
        handle.anchoredPosition = currentHandle;
        player.SetGun(0f);

        buttonAni.SetBool("Press", false);

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
        {
            dir = (eventData.position - setPosition) / height;
            // x is cleared so only the vertical drag tilts the gun and the handle only moves along
            // the vertical track.
            dir.x = 0.0f;
            if (dir.magnitude > 1.0f)
                dir.Normalize();
            // speed is applied after the clamp, so with a speed above 1 both the angle and the
            // handle's offset can go past the ±1 range.
            dir.y *= speed;
            // Example: dragging up by half the height gives dir.y 0.5 and r 45; if the player
            // faces y = 180, r becomes -45.
            r = dir.y * 90.0f;
            player.SetAngle();
            if (180.0f == player.transform.eulerAngles.y)
            {
                r *= -1;
            }


            player.SetGun(r);
            handle.anchoredPosition = currentHandle + (dir * height);
        }
    }
}
