/*
 * Turns a touch on a left and right pad into a horizontal direction for the Player and animates
 * the two button children through their "Press" bools. The Player is looked up by tag each time
 * the pad is enabled, and movement input is ignored while the player's state is BESHOT. downJump
 * is hidden on every press and shown again on release when the player's GetDownCheck returns true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveInPut : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    private Player player;
    private RectTransform rect;
    private Vector2 touch;
    private float width;

    private Animator leftButton;
    private Animator rightButton;
    public GameObject downJump;
    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        
        leftButton = transform.GetChild(0).GetComponent<Animator>();
        rightButton = transform.GetChild(1).GetComponent<Animator>();
    }

    private void Start()
    {
        width = rect.sizeDelta.x * 0.5f;        
    }
    private void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (downJump.activeInHierarchy)
        {
            downJump.SetActive(false);
        }
        if (player.GetCurrentState() != (int)CurrentState.BESHOT)
        {
            OnDrag(eventData);
        }

        // touch is read after OnDrag has set it; in BESHOT it still holds the value from the last
        // drag.
        if(touch.x == -1)
        {
            leftButton.SetBool("Press", true);
        }
        else if(touch.x == 1)
        {
            rightButton.SetBool("Press", true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (player.GetDownCheck())
        {
            downJump.SetActive(true);
        }
        if (touch.x == -1)
        {
            leftButton.SetBool("Press", false);
        }
        else if (touch.x == 1)
        {
            rightButton.SetBool("Press", false);
        }
        // In BESHOT the direction and touch are kept, so the player is not stopped by releasing.
        if (player.GetCurrentState() != (int)CurrentState.BESHOT)
        {
            
            player.SetDir(Vector3.zero);
            touch = Vector2.zero;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT)
        {
            width = rect.sizeDelta.x * 0.5f;
            // Offset from the pad's centre in units of half its width; on a pad 400 wide, a touch
            // 150 to the left gives -0.75, which becomes -1 below.
            touch = (eventData.position - (Vector2)rect.position) / width;

            if (touch.magnitude > 1)
            {
                touch.Normalize();
            }

            touch.y = 0;

            // Values from -0.05 to 0.05 are passed to SetDir unchanged and leave both button
            // states as they were.
            if (touch.x < -0.05f)
            {
                touch.x = -1;

                if (!leftButton.GetBool("Press"))
                {
                    leftButton.SetBool("Press", true);
                    rightButton.SetBool("Press", false);
                }
            }
            else if (touch.x > 0.05f)
            {
                touch.x = 1;

                if (!rightButton.GetBool("Press"))
                {
                    rightButton.SetBool("Press", true);
                    leftButton.SetBool("Press", false);
                }
            }

            player.SetDir(touch);
        }
    }
}
