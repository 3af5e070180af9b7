/*
 * Moves a companion character that follows the player horizontally. While moveOn is set, Update
 * retargets, steps along dir and scans for enemy bullets. The target is refreshed every 1 to 2
 * seconds at a spot offset from the player, or is the player's own position once the player has
 * died. Trigger hooks report entering and leaving the heal zone to the tutorial.
 */
using UnityEngine;

public class Rea : AIFunction
{
    Animator animator;
    Vector3 startPosition;
    public Player player;

    public bool moveOn;

    private float randBestPositiontime;
    private float randtime;
    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    protected override void Start ()
    {
        base.Start();
        
        startPosition = transform.position;

        AIStart();
    }

    private void FixedUpdate()
    {
        // Calls Jump(0f) while a jump is flagged and the body is not falling faster than 0.1 units
        // per second.
        if(jumping == 1 && Rigid2D.velocity.y > -0.1f)
        {
            Jump(0f);
        }
    }

    private void Update()
    {
        if(moveOn)
        {
            ReSetBestPlayerPosition();
            MonveMent();

            FindObj("EnemyBullet");
        }
    }

    void MonveMent()
    {
        transform.position += dir * Time.deltaTime;
    }

    public void ReSetBestPlayerPosition()
    {
        // Stops horizontally when GetBestPosition reports under 0.01, saving the direction in
        // previousDirX so it can be restored once the value rises above 0.01 again.
        if(GetBestPosition() < 0.01f && dir.x != 0)
        {
            previousDirX = dir.x;
            dir.x = 0;
            Ani.SetBool("Run", false);
        }
        else if(GetBestPosition() > 0.01f && dir.x == 0)
        {
            dir.x = previousDirX;
        }
        randtime += Time.deltaTime;
        // randtime accumulates frame time until it passes the random interval drawn in
        // SetBestPlayerPosition. While the player is dead, the player's own position is used as
        // the target instead.
        if(randtime > randBestPositiontime && !player.GetDie())
        {
            SetBestPlayerPosition();
            randtime = 0;
        }
        else if(player.GetDie())
        {
            // Retargets only while more than 0.1 units away on x, so it stops chasing once beside
            // the player.
            if (Mathf.Abs(player.transform.position.x - transform.position.x) > 0.1f)
            {
                bestPosition = player.transform.position;
                dir = (bestPosition - transform.position).normalized;

                if (dir.x > 0)
                {
                    dir.x = 1f;
                }
                else if (dir.x < 0)
                {
                    dir.x = -1f;
                }
                dir.y = 0;
                this.SetDirAni();
            }
        }
    }

    public void SetBestPlayerPosition()
    {
        randBestPositiontime = Random.Range(1f, 2f);
       
        // The offset is (player range minus own range) * 0.005 along the player's facing. Example:
        // ranges 500 and 300 give 1 unit on the side the player faces. A negative difference puts
        // the spot on the opposite side.
        bestPosition.x = player.transform.right.x * ((player.Data.bulletDistance - Data.bulletDistance) * 0.01f * 50f * 0.01f);
        bestPosition += player.transform.position;

        dir = (bestPosition - transform.position).normalized;
        // x is snapped to ±1 and y cleared, so the step speed does not depend on distance.
        if (dir.x > 0)
        {
            dir.x = 1f;
        }
        else if (dir.x < 0)
        {
            dir.x = -1f;
        }
        dir.y = 0;
        this.SetDirAni();
        Ani.SetBool("Run", true);
    }

    public void SetDirAni()
    {
        // The ±0.3 dead zone means a dir.x of 0 leaves the facing unchanged.
        if (dir.x < -0.3f)
        {
            transform.eulerAngles = rot;
        }
        else if (dir.x > 0.3f)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if(c.name == "LifeZone(Clone)")
        {
            SingletonOBJ<TutorialAction>._instence.CheckHealPlayer(true);
        }
        if(c.CompareTag("Wall"))
        {
            Vector3 pos = transform.position;
            pos.y -= 0.05f;
            transform.position = pos;
        }
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (c.name == "LifeZone(Clone)")
        {
            SingletonOBJ<TutorialAction>._instence.CheckHealPlayer(false);
        }
    }
}
