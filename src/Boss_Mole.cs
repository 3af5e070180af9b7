/*
 * Drives the mole boss. Start builds a state machine over the Boss_Mole_Action states, and Update
 * ticks that machine and the HP check while playGame is set. Each state's Start stores its
 * successor with SetNextState, and RandState switches to that stored index. Bullet triggers deal
 * damage only while the damage check is on, and a wall touched while it is off moves the cycle on
 * early.
 */
using UnityEngine;

public class Boss_Mole : BossBase
{
    private StateMachine<Boss_Mole> stateMachine;
    private Boss_Mole_Action action;

    private int currentState;
    /// <summary>
    /// Counter that LookingAround compares against. SetAroudCount adds to it, and LookingAround.End
    /// passes the negated value to bring it back to zero.
    /// </summary>
    public int aroundCount;

    private EmptyAttack bodyAttack;
    /// <summary>
    /// Successor state index, written by each state's Start and read by RandState.
    /// </summary>
    private int next;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Mole>(this);
        action = new Boss_Mole_Action();
        stateMachine.SetCurrentState(Action().BEFOREAPPEAR());

        // It starts underground in BeforeAppear, whose Start is not run here, so hits stay off
        // until Appear.
        SetDamageCheck(false);
        // Child index 3 must hold the EmptyAttack used as the contact hitbox, which BodyAttack
        // shows only during Appear.
        bodyAttack = transform.GetChild(3).GetComponent<EmptyAttack>();
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(Damage);

        bulletPool.SetCreate((int)BossWeapon.Mole);
        FIndEnemy();
        setOn = true;
    }

    private void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }

    public void BodyAttack(bool on)
    {
        bodyAttack.gameObject.SetActive(on);
    }
    public StateMachine<Boss_Mole> FSM()
    {
        return stateMachine;
    }

    public Boss_Mole_Action Action()
    {
        return action;
    }

    public void SetAroudCount(int num)
    {
        aroundCount += num;
    }

    public int GetAroundCount()
    {
        return aroundCount;
    }

    /// <summary>
    /// Not a random pick: it switches to whatever index the current state stored with SetNextState.
    /// </summary>
    public void RandState()
    {
        SetState(GetNextState());
    }

    public void SetNextState(int num)
    {
        next = num;
    }

    public int GetNextState()
    {
        return next;
    }

    /// <summary>
    /// Maps 0–6 to the seven mole states. Any other number skips the switch but still reaches
    /// base.SetState.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0: FSM().ChangeState(Action().BEFOREAPPEAR()); break;
            case 1: FSM().ChangeState(Action().APPEAR()); break;
            case 2: FSM().ChangeState(Action().AROUND()); break;
            case 3: FSM().ChangeState(Action().LEAVE()); break;
            case 4: FSM().ChangeState(Action().MOVE()); break;
            case 5: FSM().ChangeState(Action().BESHOT()); break;
            case 6: FSM().ChangeState(Action().DEATH()); break;
        }
        base.SetState(num);
    }

    public void CreateBullet()
    {
        // Fires 3 + 2·myScale stones, so 5 when myScale is 1, and stops early once the pool
        // returns null.
        for (int i = 0; i < 3 + myScale * 2; i++)
        {
            Mole_Stone stone = bulletPool.Pop_Mole_Stone();

            if (stone == null)
            {
                return;
            }
            stone.SetKnockBackValue(knockBackValue);
            stone.SetDamage(Data.damage*2);
            stone.SetPosition(this.transform.position, myScale);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn)
        {
            if (GetDamageCheck() && collision.CompareTag("Bullet"))
            {
                AttackDamage atkDmg = collision.GetComponent<AttackDamage>();
                // At hitCount 0 the hit deals a tenth of the bullet's damage, and the bullet is
                // deactivated unless it is on the Skilles layer. At 1 the contact only resets
                // hitCount to 0.
                if (hitCount == 0)
                {
                    SetDamage(atkDmg,atkDmg.GetDamage()*0.1f,collision.transform.right,collision.ClosestPoint(collision.transform.position));
                    BeShotEffect(collision.transform.position);
                    if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                        collision.gameObject.SetActive(false);
                }
                else if (hitCount == 1)
                {
                    hitCount = 0;
                }
            }

            // While the damage check is off, a wall ends the current phase early by jumping to the
            // stored next state.
            if (!GetDamageCheck() && collision.transform.CompareTag("Wall"))
            {
                RandState();
            }
        }
    }
}
