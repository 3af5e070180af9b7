/*
 * Runs the sheep boss: while playGame is set, each frame advances a state machine whose states
 * live in Boss_Sheep_Action and updates HP. States pick their successor through SetRandPattenValue
 * and RandPattenValue, a weighted draw over five slots that SetState maps to states. Two child
 * hitboxes, a normal jump and a high jump, are shown and hidden by the jumping states. Touching
 * ground after a jump resets jumping, which the states poll, and bullet triggers apply damage
 * while the damage check is on.
 */
using UnityEngine;

public class Boss_Sheep : BossBase
{
    StateMachine<Boss_Sheep> stateMachine;
    Boss_Sheep_Action action;
    int currentState;
    int[] pattenOp;
    Vector3 jumpScale;
    Vector3 wrigglScale;
    Vector3 currentScale;
    EmptyAttack jump;
    EmptyAttack highJump;

    protected override void Awake()
    {
        base.Awake();
        // Children 3 and 4 must hold the EmptyAttack hitboxes for the jump and the high jump; the
        // child order is relied on.
        jump = transform.GetChild(3).GetComponent<EmptyAttack>();
        highJump = transform.GetChild(4).GetComponent<EmptyAttack>();
    }

    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Sheep>(this);
        action = new Boss_Sheep_Action();
        stateMachine.SetCurrentState(Action().IDLE());
        pattenOp = new int[5];
        jump.SetKnockBackValue(knockBackValue);
        jump.SetDamage(Damage);
        highJump.SetKnockBackValue(knockBackValue);
        // The high jump hits three times as hard as the normal jump; both start hidden below.
        highJump.SetDamage(Damage * 3f);

        SetDamageCheck(true);

        FIndEnemy();

        // setOn gates both collision callbacks, so contacts before this point are ignored.
        setOn = true;
        jump.gameObject.SetActive(false);
        highJump.gameObject.SetActive(false);
    }

    void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
	}

    public StateMachine<Boss_Sheep> FSM()
    {
        return stateMachine;
    }

    public Boss_Sheep_Action Action()
    {
        return action;
    }

    /// <summary>
    /// Saves the scale to restore, then squashes y to 80%; the wriggle frame is that squashed scale
    /// made 0.1 wider. Example: (1, 1, 1) gives (1, 0.8, 1) and (1.1, 0.8, 1).
    /// </summary>
    public void SetJumpScale()
    {
        currentScale = transform.localScale;
        jumpScale = transform.localScale;
        jumpScale.y = jumpScale.y * 0.8f;
        transform.localScale = jumpScale;
        wrigglScale = jumpScale;
        wrigglScale.x += 0.1f;
    }

    /// <summary>
    /// Flips between 1 and -1 on every call, so a call each frame alternates the two scales; the
    /// value persists between entries, so which scale comes first depends on earlier calls.
    /// </summary>
    int wriggleOn = 1;
    public void Wrigglingly()
    {
        wriggleOn *= -1;
        if (wriggleOn == 1) { transform.localScale = jumpScale; }
        else if (wriggleOn == -1) { transform.localScale = wrigglScale; }
    }

    /// <summary>
    /// currentScale is written only by SetJumpScale, so this call is meant to follow it.
    /// </summary>
    public void ResetScale()
    {
        transform.localScale = currentScale;
    }

    #region StateMethod
    /// <summary>
    /// Draw slots 0 to 4 map to Idle, JumpUp, JumpDown, WaitHigh and RunAway, so a high-jump weight
    /// leads to WaitHigh first. HighJump (5), BeShot (6) and Death (7) cannot come from the draw. A
    /// number not listed changes no state but still reaches base.SetState.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0:
                FSM().ChangeState(Action().IDLE());
                break;
            case 1:
                FSM().ChangeState(Action().JUMPUP());
                break;
            case 2:
                FSM().ChangeState(Action().JUMPDOWN());
                break;
            case 3:
                FSM().ChangeState(Action().WAITHIGH());
                break;
            case 5:
                FSM().ChangeState(Action().HIGHJUMP());
                break;
            case 4:
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 6:
                FSM().ChangeState(Action().BESHOT());
                break;
            case 7:
                FSM().ChangeState(Action().DEATH());
                break;
        }
        base.SetState(num);
	}

    public void RandState()
    {
        SetState(RandPattenValue());
    }

    public void SetRandPattenValue(int idle = 0, int jumpUp = 0, int jumpDown = 0, int highJump = 0, int raway = 0)
    {
        pattenOp[0] = idle; pattenOp[1] = jumpUp; pattenOp[2] = jumpDown; pattenOp[3] = highJump; pattenOp[4] = raway;
	}

    /// <summary>
    /// Weighted draw: rand runs from 1 to the weight total, and each positive slot in turn either
    /// claims it or subtracts its weight. Example with (0, 40, 40, 20, 0): 1 to 40 gives slot 1, 41
    /// to 80 slot 2, 81 to 100 slot 3. Zero slots are never picked; if all are zero, nothing claims
    /// rand and slot 0 comes back.
    /// </summary>
    public int RandPattenValue()
    {
        int total = 0;
        for (int i = 0; i < pattenOp.Length; i++) { total += pattenOp[i]; }

        int rand, result;
        rand = 0; result = 0;
        rand = Random.Range(1, total + 1);

        for (int i = 0; i < pattenOp.Length; i++)
        {
            if (pattenOp[i] > 0)
            {
                if (rand <= pattenOp[i])
                {
                    result = i;
                    break;
                }
                else { rand -= pattenOp[i]; }
            }
        }
        return result;
    }

    public void JumpAttack(bool on) { jump.gameObject.SetActive(on); }
    public void HighJumpAttack(bool on) { highJump.gameObject.SetActive(on); }
    #endregion StateMethod  

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            #region 바닥과 상호작용할때
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                // Only a landing from a jump counts: it plays the sound, calls Landing and sets
                // jumping to 0, which the jumping states wait for before jumping again or handing
                // off.
                if (jumping != 0)
                {
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_Landing", transform);
                    Landing();
                    jumping = 0;
                }
            }
            #endregion
            #region 벽에 충돌할 때
            if (collision.transform.CompareTag("Wall") && LifeCheck())
            {
                // Hitting a wall mid-jump bounces the boss off, and a living boss picks a new state.
                if(jumping != 0) { Bounce(collision); }
                RandState();
            }
            #endregion
        }
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn && GetDamageCheck())
        { 
            #region Tag == Bullet
            if (collision.CompareTag("Bullet"))
            {
                AttackDamage damage = collision.GetComponent<AttackDamage>();
                // Bullets deal a tenth of their damage. When hitCount is 1 the hit is skipped and
                // hitCount returns to 0. Bullets on the Skilles layer stay active after hitting.
                if (hitCount == 0)
                {
                    SetDamage(damage, damage.GetDamage(true) * 0.1f, collision.transform.right, collision.ClosestPoint(collision.transform.position), false);
                    BeShotEffect(collision.transform.position, 1f);
                    if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                    {
                        collision.gameObject.SetActive(false);
                    }
                }
                else if (hitCount == 1) { hitCount = 0; }
            }
            #endregion
        }
    }

    public Boss_Sheep()
    {
    }
}
