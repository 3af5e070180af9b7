/*
 * Runs the shark boss's state machine with four weighted patterns: Move, Attack, Rush and RunAway.
 * The shark owns an attack hitbox whose damage and box can be changed through public setters. It
 * also owns a second weak-point object that is shown on each enable. Bullet hits and wall or
 * ground contacts are handled only while the damage check is on, and wall or ground contact while
 * alive draws a new pattern.
 */
using UnityEngine;

public class Boss_Shark : BossBase
{
    private StateMachine<Boss_Shark> stateMachine;
    private Boss_Shark_Action action;
    
    private GameObject weekNess2;
    
    private int[] pattenOp;

    public EmptyAttack attack;

    protected override void Awake()
    {
        base.Awake();
        // Allocated in Awake, so until a state sets the weights all four are zero and
        // RandPattenValue returns 0, Move.
        pattenOp = new int[4];
        weekNess2 = transform.GetChild(4).gameObject;
    }

    protected override void Start()
    {
        base.Start();
        action = new Boss_Shark_Action();
        stateMachine = new StateMachine<Boss_Shark>(this);
        // Child 3 holds the attack hitbox; child 4, fetched in Awake, is the second weak point.
        attack = transform.GetChild(3).GetComponent<EmptyAttack>();
        
        SetDamageCheck(true);
        attack.SetKnockBackValue(knockBackValue);
        attack.SetDamage(Damage);
        FIndEnemy();
        setOn = true;
        WeekNess(false);
        Weekness2(true);
        stateMachine.SetCurrentState(Action().MOVE());
        stateMachine.ChangeState(Action().MOVE());
        AttackOn(false);
    }

    /// <summary>
    /// Unity calls OnEnable after Awake, so weekNess2 is already assigned. Each enable also locks
    /// the rigidbody's X and Y position and its rotation.
    /// </summary>
    private void OnEnable()
    {
        Weekness2(true);
        Rigid2D.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }

    private void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }

    public StateMachine<Boss_Shark> FSM()
    {
        return stateMachine;
    }

    public Boss_Shark_Action Action()
    {
        return action;
    }

    public void SetBodyBoxCol(Vector2 oxy, Vector2 sxy)
    {
        attack.SetBoxColSize(oxy,sxy);
    }

    public void Weekness2(bool on)
    {
        weekNess2.SetActive(on);
    }

    /// <summary>
    /// Scales the base Damage by num: 1.5 gives one and a half times Damage, and the default of 1
    /// restores it.
    /// </summary>
    public void SetAttackDamage(float num = 1)
    {
        attack.SetDamage(Damage*num);
    }

    public void AttackOn(bool on)
    {
        attack.gameObject.SetActive(on);
    }
    /// <summary>
    /// 0–5 map to Move, Attack, Rush, RunAway, BeShot and Death. The first four match the pattenOp
    /// indices.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0: FSM().ChangeState(Action().MOVE()); break;
            case 1: FSM().ChangeState(Action().ATTACK()); break;
            case 2: FSM().ChangeState(Action().RUSH()); break;
            case 3: FSM().ChangeState(Action().RUNAWAY()); break;
            case 4: FSM().ChangeState(Action().BESHOT()); break;
            case 5: FSM().ChangeState(Action().DEATH()); break;
            
        }
        base.SetState(num);
    }

    public void RandState()
    {
        SetState(RandPattenValue());
    }

    public void SetRandPattenValue(int move = 0, int attack = 0,int rush = 0,int raway = 0)
    {
        pattenOp[0] = move;
        pattenOp[1] = attack;
        pattenOp[2] = rush;
        pattenOp[3] = raway;
    }

    /// <summary>
    /// Weighted draw: rank runs from 1 to the weight total and is reduced by each positive weight
    /// until it fits. With weights (50,0,50,0) and rank 60, index 0 leaves 10, index 1 is skipped,
    /// and index 2 returns 2.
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn && GetDamageCheck())
        {
            if (collision.CompareTag("Bullet"))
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

            // Sits inside the damage check, so walls and ground change the pattern only while the
            // shark can be hit.
            if (collision.transform.CompareTag("Wall") && LifeCheck())
            {
                RandState();
            }
            if (collision.transform.CompareTag("Ground") && LifeCheck())
            {
                RandState();
            }
        }
    }
}
