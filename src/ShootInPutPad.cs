/*
 * Drives the same shoot action as the drag button, but its aim comes from SetAngle instead of a
 * drag. A press starts shooting. Release stops it, and fires once if the gun is a sniper rifle.
 * Update re-applies the stored direction's y as the gun angle every frame while the player is
 * neither hit nor dead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;

public class ShootInPutPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Player player;
    float r = 0.0f;
    Vector3 dir;

    public Transform aniButton;
    Animator buttonAni;

    void Awake()
    {
        buttonAni = aniButton.GetComponent<Animator>();
    }

    void Update()
    {
        if (player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
        {
            // A dir.y of 1 gives 90 degrees, or -90 when the player faces y = 180. Until SetAngle
            // is called, dir stays zero and the gun stays level.
            r = dir.y * 90.0f;
            if (180.0f == player.transform.eulerAngles.y)
            {
                r *= -1;
            }

            player.SetAngle();
            player.SetGun(r);
        }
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
            player.shotOn = true;
            buttonAni.SetBool("Press", true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (player.GunType == TypeOfGun.SNIPERRIFLE && player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
            player.ShotBullet();
        player.shotOn = false;
        player.SetGun(0f);

        buttonAni.SetBool("Press", false);
    }

    public void SetAngle(Vector2 _dir)
    {
        dir = _dir;
    }
}
