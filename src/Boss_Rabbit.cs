/*
 * Runs the rabbit boss's state machine and picks each next move by weighted chance. Every state's
 * Start loads five weights with SetRandPattenValue. RandPattenValue then draws an index that
 * SetState maps to Idle, HighJump, LowJump, Spasticity or RunAway. Collisions end jumps on
 * ground-like surfaces, and on walls they bounce an airborne boss and draw a fresh state from the
 * current weights.
 */
using UnityEngine;

public class Boss_Rabbit : BossBase
{
    private StateMachine<Boss_Rabbit> stateMachine;
    private Boss_Rabbit_Action action;
    
    

    private int currentState;

    /// <summary>
    /// Weights indexed like SetState's first five cases: idle, high jump, low jump, spasticity, run
    /// away.
    /// </summary>
    private int[] pattenOp;

    private EmptyAttack jump;

    protected override void Awake()
    {
        base.Awake();
        // Child index 3 must hold the jump hitbox. It is fetched in Awake so Start can configure
        // it, then stays hidden until a jump state calls JumpAttack(true).
        jump = transform.GetChild(3).GetComponent<EmptyAttack>();
    }

    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Rabbit>(this);
        action = new Boss_Rabbit_Action();
        stateMachine.SetCurrentState(Action().IDLE());
        
        pattenOp = new int[5];
        jump.SetKnockBackValue(knockBackValue);
        jump.SetDamage(Damage);
        SetDamageCheck(true);
        FIndEnemy();
        setOn = true;
        jump.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }

    public StateMachine<Boss_Rabbit> FSM()
    {
        return stateMachine;
    }

    public Boss_Rabbit_Action Action()
    {
        return action;
    }

    public override void SetState(int num)
    {
        switch (num)
        {
            case 0: FSM().ChangeState(Action().IDLE()); break;
            case 1: FSM().ChangeState(Action().HIGHJUMP()); break;
            case 2: FSM().ChangeState(Action().LOWJUMP()); break;
            case 3: FSM().ChangeState(Action().SPASTICITY()); break;
            case 4: FSM().ChangeState(Action().RUNAWAY()); break;
            case 5: FSM().ChangeState(Action().BESHOT()); break;
            case 6: FSM().ChangeState(Action().DEATH()); break;
            
        }
        base.SetState(num);
    }

    public void RandState()
    {
        SetState(RandPattenValue());
    }

    public void SetRandPattenValue(int idle = 0, int highJump = 0,int lowJump = 0,int spasticity = 0,int raway = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = highJump;
        pattenOp[2] = lowJump;
        pattenOp[3] = spasticity;
        pattenOp[4] = raway;
    }

    /// <summary>
    /// Weighted pick: rank is drawn from 1 to the weight total, and each positive weight is
    /// subtracted until rank fits under one. With weights (0,10,10,80,0) and rank 25, index 1
    /// leaves 15, index 2 leaves 5, and 5 ≤ 80 returns 3. If every weight is zero, no entry matches
    /// and 0 is returned.
    /// </summary>
    public int RandPattenValue()
    {
        int op = 0;
        for (int i = 0; i < pattenOp.Length; i++)
        {
            op += pattenOp[i];
        }

        int rank;
        int curOp = 0;
        
        rank = Random.Range(1, op+1);

        for (int i = 0; i < pattenOp.Length; i++)
        {
            if (pattenOp[i] > 0)
            {
                if (rank <= pattenOp[i])
                {
                    curOp = i;
                    break;
                }
               
                rank -= pattenOp[i];
            }
        }

        return curOp;
    }

    public void JumpAttack(bool on)
    {
        jump.gameObject.SetActive(on);
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            if (( collision.transform.CompareTag("Ground") ||
                collision.transform.CompareTag("Attribute")||
                collision.gameObject.layer == (int)LayerNumber.Ground ||
                collision.gameObject.layer == (int)LayerNumber.OBJ
                ))
            {
                // Only contact while jumping is non-zero calls Landing and clears jumping, and the
                // jump states wait for that to finish.
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                }
            }
            // LifeCheck stops walls from redirecting a dead boss. A bounce applies only mid-jump,
            // and a new state is drawn either way.
            if (collision.transform.CompareTag("Wall") && LifeCheck())
            {
                if (jumping != 0)
                {
                    Bounce(collision);
                }

                RandState();
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn && GetDamageCheck() && collision.CompareTag("Bullet"))
        {
            AttackDamage atkDmg = collision.GetComponent<AttackDamage>();
            // At hitCount 0 a tenth of the bullet's damage applies and non-Skilles bullets are
            // deactivated. At 1 the contact only resets hitCount.
            if (hitCount == 0)
            {
                SetDamage(atkDmg,atkDmg.GetDamage()*0.1f,collision.transform.right,collision.ClosestPoint(collision.transform.position));
                BeShotEffect(collision.transform.position);
                if(collision.gameObject.layer != (int)LayerNumber.Skilles)
                    collision.gameObject.SetActive(false);
            }
            else if (hitCount == 1)
            {
                hitCount = 0;
            }
        }
    }
}
