/*
 * On-screen button whose role is chosen by setCount. 0 jumps, 1 fires the skill and shows its
 * cooldown as a radial fill, and 2 performs a down-jump and then hides itself. Presses are ignored
 * while the player is in the BESHOT or Death state. OnEnable looks the player up before Start
 * reads the skill's base delay from it, so Start relies on that order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonInput : MonoBehaviour , IPointerDownHandler , IPointerUpHandler
{
    GameUI gameUI;
    Player player;
    Image image;

    public int setCount;

    public Transform aniButton;
    Animator buttonAni;

    Color alpha;

    float skilleDelay;
    float time;
    bool on;

    private void Awake()
    {
        gameUI = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameUI>();

        image = transform.GetComponent<Image>();

        buttonAni = aniButton.GetComponent<Animator>();

        alpha = Color.white;
        alpha.a = 0.3f;
    }

    private void Start()
    {
        skilleDelay = player.skilleZip.GetSkilleDelay(player.Data.skilleType);


        // The down-jump button has registered with the player in OnEnable, and it is hidden here
        // so it starts inactive.
        if (setCount == 2)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        if (setCount == 2)
        {
            player.SetButton(gameObject);
        }

        // Only the skill button dims while the skill cools down; its Update turns it white again.
        if (setCount == 1 && player.skilleState == -1)
        {
            image.color = alpha;
        }
    }

    private void Update()
    {
        if (setCount == 1)
        {
            if(player.skilleState == -1)
            {
                // The fill is player.skilleDelay over the base delay, e.g. 5 over 10 gives 0.5.
                time = player.skilleDelay / skilleDelay;
                image.fillAmount = time;

                // Anything from 0.99 counts as ready and snaps to a full white icon.
                if(time >= 0.99f)
                {
                    image.color = Color.white;
                    time = 0f;
                    image.fillAmount = 1f;
                }
            }
            else if(player.skilleState == 0)
            {
                // Restores the full white icon whenever the skill is ready but the fill is not
                // full.
                if(image.fillAmount != 1)
                {
                    image.color = Color.white;
                    time = 0f;
                    image.fillAmount = 1f;
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
        {
            if (setCount == 0)//점프버튼
            {
                Jumping();
            }
            else if (setCount == 1)
            {
                Skilles();
            }
            else if (setCount == 2)
            {
                DownJump();
            }

            buttonAni.SetBool("Press", true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonAni.SetBool("Press", false);
    }

    void Jumping()
    {
        player.SetJump();
    }

    void DownJump()
    {
        player.DownJump();

        // Hides the button after each down-jump. Re-enabling it runs OnEnable, which registers it
        // with the player again.
        gameObject.SetActive(false);
    }

    void Skilles()
    {
        // Only a ready skill (state 0) is cast; a press during cooldown only animates the button.
        if (player.skilleState == 0)
        {
            player.CreateSkille("Bullet");
            image.color = alpha;
        }
    }
}
