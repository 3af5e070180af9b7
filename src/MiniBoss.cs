/*
 * Drives an enemy that leaps along a computed arc to a target point, then turns round and runs off
 * screen. SetJumpPosition places it and switches the state machine to the run state, whose Start
 * solves the arc through SetPosition. Jumping then moves it along that arc every frame until a
 * FootHold trigger or a timeout ends the jump. After that, the shoot state flips its facing and
 * walks it until MoveLimit hides it outside the camera view.
 */
using UnityEngine;

public class MiniBoss : MonoBehaviour
{
    StateMachine<MiniBoss> stateMachine;

    MiniBoss_Action action;

    Animator _animator;

    Rigidbody2D _rigidbody2D;

    public Vector3 dir;

    /// <summary>
    /// Facing used when dir points left: a 180 degree turn about y, which also flips
    /// transform.right for Movement.
    /// </summary>
    Vector3 rot;

    Vector2 jPower;

    public Vector3 targetPosition;

    Vector3 a;

    BoxCollider2D boxCollider2D;

    float speedX;
    float speedY;

    //걸린시간
    float delay;
    //도착지 걸린시간
    float endTime;
    //최고점의 높이
    float height;
    //중력
    float g;

    Vector3 movement;

    public float speedTime = 1f;

    public Vector3 currentPosition;
    public Vector3 target;

    public float maxHeight;

    bool jumpCheck;

    GameObject foot;

    float hp;
    Vector3 inPT;
    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        stateMachine = new StateMachine<MiniBoss>(this);
        action = new MiniBoss_Action();
        stateMachine.SetCurrentState(action.RUN());
        rot.Set(0f, 180f, 0f);
        speedTime = 1f;
        maxHeight = 2f;
        foot = transform.GetChild(0).gameObject;
        hp = 20f;
    }
    
    private void Update()
    {
        stateMachine.StateUpdate();
    }

    // FSM스크립트
    public StateMachine<MiniBoss> FSM()
    {
        return stateMachine;
    }

    public MiniBoss_Action Action()
    {
        return action;
    }

    public Animator Ani()
    {
        return _animator;
    }

    public Vector3 GetDir()
    {
        return dir;
    }

    public void ChangeDir()
    {
        dir *= -1;
        SetDirAni();
    }

    public void SetDirAni()
    {
        if (dir.x > 0)
        {
            transform.eulerAngles = Vector3.zero;

        }
        if (dir.x < 0)
        {
            transform.eulerAngles = rot;
        }
    }

    public void MoveLimit()
    {
        // Viewport x runs from 0 at the camera's left edge to 1 at its right, so anything outside
        // that range is off screen.
        inPT = Camera.main.WorldToViewportPoint(transform.position);
        if (inPT.x < 0 || inPT.x > 1f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetJumpPosition(Vector3 _pt, Vector3 targetPt)
    {
        // currentPosition and target must be set before ChangeState(0), because the run state's
        // Start builds the arc from them.
        transform.position = _pt;
        currentPosition = _pt;
        target = targetPt;
        dir = (target - transform.position).normalized;
        SetDirAni();
        ChangeState(0);
    }

    /// <summary>
    /// Works out the jump so the arc peaks maxHeight above the start speedTime seconds after
    /// take-off. With height 2 and speedTime 1, g = 4 and the initial vertical speed speedY = 4. endTime
    /// is the later root of speedY*t - g*t*t/2 = target.y - start.y. For a level landing that is 2 s, so
    /// speedX covers the horizontal gap in that time.
    /// </summary>
    public void SetPosition()
    {
        jumpCheck = true;

        height = maxHeight;
        g = 2 * height / (speedTime * speedTime);
        speedY = Mathf.Sqrt(2 * g * height);
        float temp1 = -2 * speedY;
        float temp2 = 2 * (target.y - currentPosition.y);
        // This equals (speedY + sqrt(speedY² - 2·g·dy)) / g, where dy = target.y - start.y, and it
        // is real only while dy is at most height. Landing 1 below the start with g 4 and speedY 4
        // gives (4 + sqrt(24)) / 4, about 2.22 s.
        endTime = (-temp1 + Mathf.Sqrt((temp1 * temp1) - 4 * g * temp2)) / (2 * g);
        speedX = -(currentPosition.x - target.x) / endTime;
    }

    public void Movement()
    {
        transform.position += transform.right * Time.deltaTime * 10f;
    }

    public void Jumping()
    {
        if (jumpCheck == true)
        {
            delay += Time.deltaTime;
            // Position follows x0 + speedX·t and y0 + speedY·t - g·t²/2 from the stored start.
            // Below y -100 the position stops updating, but the timer keeps running.
            if (transform.position.y >= -100f)
            {
                movement.Set(currentPosition.x + speedX * delay, currentPosition.y + speedY * delay - 0.5f * g * delay * delay, 0f);
                transform.position = movement;
            }
            // For a level jump with endTime 2, the foot appears after 1 s, at the peak of the arc.
            if (delay > endTime * 0.5f && foot.activeInHierarchy == false)
            {
                foot.SetActive(true);
            }

            // Fallback when no FootHold is touched: two seconds past the computed landing time,
            // the jump ends where the last update left it.
            if(delay > endTime + 2f)
            {
                delay = 0f;
                transform.position = movement;
                jumpCheck = false;
            }
        }
    }



    public void ChangeState(int num)
    {
        switch (num)
        {
            case 0:
                FSM().ChangeState(Action().RUN());
                break;
            case 1:
                FSM().ChangeState(Action().SHOOT());
                break;
        }
    }

    public bool GetJumpCheck()
    {
        return jumpCheck;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("FootHold"))
        {
            // Landing on a FootHold ends the jump at the last computed point, which lets the run
            // state hand over to shooting.
            delay = 0f;
            transform.position = movement;
            jumpCheck = false;
            foot.SetActive(false);
        }
        if (collision.transform.CompareTag("Bullet"))
        {
            // Any bullet hit removes 20 hp and hides both this object and the bullet.
            hp -= 20f;
            gameObject.SetActive(false);
            collision.gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //충돌 방지 코드
        if (collision.transform.CompareTag("Player"))
        {
            // IgnoreCollision stops this pair of box colliders from colliding again, so after the
            // first touch these units pass through each other.
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
        if (collision.transform.CompareTag("Mercenary"))
        {
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
        if (collision.transform.CompareTag("Commander"))
        {
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
    }
}
