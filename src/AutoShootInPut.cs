/*
 * Holds fire while a UI button is pressed. Pointer-down puts the player into its shoot state and
 * sets shotOn. Update then fires and retargets every frame until pointer-up clears shotOn, resets
 * the gun and hides the auto-target marker. While this component is enabled, the player's
 * attackSpeed is multiplied by 1.4, and it is divided back on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoShootInPut : MonoBehaviour , IPointerDownHandler ,IPointerUpHandler
{
    Player player;
    public Transform aniButton;
    Animator buttonAni;

    private void Awake()
    {
        buttonAni = aniButton.GetComponent<Animator>();
    }
    private void Update()
    {
        // This runs only between OnPointerDown and OnPointerUp. player is looked up in OnEnable,
        // which Unity runs before the first Update.
        if (player.shotOn)
        {
            if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
            {
                if (player.GetBulletCount() > 0)
                {
                    player.ShotBullet();
                    player.FIndEnemy();
                }
                else
                {
                    // With no bullets left, firing stops and the target marker is hidden, but
                    // shotOn stays set.
                    if(player.autoTarget.gameObject.activeInHierarchy)
                    {
                        player.autoTarget.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    private void OnEnable()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }

        // The division in OnDisable undoes this, so each enable/disable cycle returns attackSpeed
        // to its start value up to float rounding, e.g. 1.0 becomes 1.4 and then 1.0 again.
        player.Data.attackSpeed *= 1.4f;
    }
    private void OnDisable()
    {
        player.Data.attackSpeed /= 1.4f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
        {
            if (player.GetBulletCount() > 0)
            {
                player.FSM().ChangeState(player.Action().SHOOT());
                player.FIndEnemy();
                player.targetCheck = true;
                player.SetTargetOn(true);
                player.shotOn = true;
                buttonAni.SetBool("Press", true);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        player.shotOn = false;
        player.SetGun(0);

        buttonAni.SetBool("Press", false);
        player.autoTarget.gameObject.SetActive(false);
    }
}
