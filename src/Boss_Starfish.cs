/*
 * Runs the starfish boss: while playGame is set, each frame advances a state machine built from
 * Boss_Starfish_Action and updates HP. SetState records the chosen state in starfishState before
 * switching, and the collision handler reads it to end the first attack on landing. Next states
 * come from a weighted draw over five slots that each state sets, and one child hitbox is shown or
 * hidden through Attack. Ground contact after a jump resets jumping, walls bounce the boss and
 * pick a new state, and bullets hurt it while the damage check is on.
 */
using UnityEngine;

public class Boss_Starfish : BossBase
{
    StateMachine<Boss_Starfish> stateMachine;
    Boss_Starfish_Action action;
    int currentState;
    int[] pattenOp;
    EmptyAttack attack;
    StarfishState starfishState;

    protected override void Awake()
    {
        base.Awake();
        // Child 3 must hold the EmptyAttack hitbox; Start configures it and hides it.
        attack = transform.GetChild(3).GetComponent<EmptyAttack>();
    }

    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Starfish>(this);
        action = new Boss_Starfish_Action();
        stateMachine.SetCurrentState(Action().IDLE());
        pattenOp = new int[5];
        attack.SetKnockBackValue(knockBackValue);
        attack.SetDamage(Damage);
        SetDamageCheck(true);

        FIndEnemy();

        setOn = true;
        attack.gameObject.SetActive(false);
    }

    void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
	}

    public StateMachine<Boss_Starfish> FSM()
    {
        return stateMachine;
    }

    public Boss_Starfish_Action Action()
    {
        return action;
    }

    #region StateMethod
    public override void SetState(int num)
    {
        // Draw slots 0 to 4 map to Idle, Move, Jump, Attack2 and RunAway. Attack1 (5), BeShot (6)
        // and Death (7) cannot come from the draw. A number outside 0 to 7 leaves starfishState
        // and the current state as they were but still reaches base.SetState.
        switch (num)
        {
            case 0:
                starfishState = StarfishState.Idle;
                FSM().ChangeState(Action().IDLE());
                break;
            case 1:
                starfishState = StarfishState.Move;
                FSM().ChangeState(Action().MOVE());
                break;
            case 2:
                starfishState = StarfishState.Jump;
                FSM().ChangeState(Action().JUMP());
                break;
            case 5:
                starfishState = StarfishState.Attack1;
                FSM().ChangeState(Action().ATTACKFIRST());
                break;
            case 3:
                starfishState = StarfishState.Attack2;
                FSM().ChangeState(Action().ATTACKSECOND());
                break;
            case 4:
                starfishState = StarfishState.RunAway;
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 6:
                starfishState = StarfishState.BeShot;
                FSM().ChangeState(Action().BESHOT());
                break;
            case 7:
                starfishState = StarfishState.Death;
                FSM().ChangeState(Action().DEATH());
                break;
        }
        base.SetState(num);
    }

    public void RandState()
    {
        SetState(RandPattenValue());
    }

    public void SetRandPattenValue(int idle = 0, int move = 0, int jump = 0, int attack2 = 0, int raway = 0)
    {
        pattenOp[0] = idle; pattenOp[1] = move; pattenOp[2] = jump; pattenOp[3] = attack2; pattenOp[4] = raway;
	}

    /// <summary>
    /// Same weighted draw as the sheep's. With weights (50, 30, 20, 0, 0), rand 1 to 50 gives Idle,
    /// 51 to 80 Move and 81 to 100 Jump. Zero weights are skipped, and all-zero weights return slot
    /// 0.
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

    /// <summary>
    /// Sets absolute Euler angles, replacing the rotation rather than adding to it.
    /// </summary>
    public void RotationBody(Vector3 value) 
    {
        transform.eulerAngles = value;
	}

    public void Attack(bool on) { attack.gameObject.SetActive(on); }
    #endregion StateMethod  

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            #region 바닥과 상호작용할때
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                // Only a landing from a jump is handled; clearing jumping lets states waiting on
                // the ground go on, and no landing sound plays here.
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                }
            }
            #endregion
            #region 벽에 충돌할 때
            if (collision.transform.CompareTag("Wall") && LifeCheck())
            {
                // Hitting a wall mid-jump bounces the boss, and a living boss then draws a new
                // state.
                if (jumping != 0) { Bounce(collision); }
                RandState();
            }
            #endregion
            // Attack1 ends when the boss touches ground while heading down. A hit while rising or
            // moving level does not end it. The spin moves the body along dir with gravity off, so
            // dir, not the body's velocity, tells which way it is going.
            if(starfishState == StarfishState.Attack1 && collision.transform.CompareTag("Ground") && LifeCheck() && dir.y < 0f)
            {
                RandState();
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn && GetDamageCheck())
        {

            #region Tag == Bullet
            if (collision.CompareTag("Bullet") )
            {
                AttackDamage damage = collision.GetComponent<AttackDamage>();
                // Bullets deal a tenth of their damage when hitCount is 0; at 1 the hit is skipped
                // and hitCount reset. Bullets not on the Skilles layer are switched off after
                // hitting.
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

    public Boss_Starfish()
    {
    }
}
