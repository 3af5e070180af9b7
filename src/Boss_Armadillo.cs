/*
 * Armadillo boss driven by a state machine whose states come from Boss_Armadillo_Action. SetState
 * maps numbers 0 to 6 onto those states and records the matching ArmadilloState. The collision
 * handlers read that value to decide whether a landing throws stones and whether a wall hit
 * bounces. Each state sets five weights through SetRandPattenValue, and RandPattenValue later
 * draws the next state from them.
 */
using UnityEngine;

public class Boss_Armadillo : BossBase
{
    StateMachine<Boss_Armadillo> stateMachine;
    Boss_Armadillo_Action action;
    int[] pattenOp;
    EmptyAttack bodyAttack;
    GameObject circleFoot;
    ArmadilloState armadilloState;
    protected override void Awake()
    {
        base.Awake();
        // Depends on child order: child 3 must carry EmptyAttack, and child 4 is the foot object
        // shown while spinning.
        bodyAttack = transform.GetChild(3).GetComponent<EmptyAttack>();
        circleFoot = transform.GetChild(4).gameObject;
    }
    protected override void Start()
    {
        base.Start();
        action = new Boss_Armadillo_Action();
        stateMachine = new StateMachine<Boss_Armadillo>(this);
        stateMachine.SetCurrentState(Action().IDLE());
        pattenOp = new int[5];
        SetDamageCheck(true);
        BodyAttack(false);
        CirCleFoot(false);
        // The body hitbox takes this boss's knockback and damage values, read once here in Start.
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(Damage);
        bulletPool.SetCreate((int)BossWeapon.Mole);
        FIndEnemy();
        setOn = true;
    }
    private void Update()
    {
        // Nothing runs, hp checks included, until playGame is set.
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
    public void CirCleFoot(bool on)
    {
        circleFoot.SetActive(on);
    }
    public StateMachine<Boss_Armadillo> FSM()
    {
        return stateMachine;
    }
    public Boss_Armadillo_Action Action()
    {
        return action;
    }
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0: armadilloState = ArmadilloState.Idle; FSM().ChangeState(Action().IDLE()); break;
            case 1: armadilloState = ArmadilloState.Move; FSM().ChangeState(Action().MOVE()); break;
            case 2: armadilloState = ArmadilloState.Attack1; FSM().ChangeState(Action().ATTACKFIRST()); break;
            case 3: armadilloState = ArmadilloState.Attack2; FSM().ChangeState(Action().ATTACKSECOND()); break;
            case 4: armadilloState = ArmadilloState.RunAway; FSM().ChangeState(Action().RUNAWAY()); break;
            case 5: armadilloState = ArmadilloState.BeShot; FSM().ChangeState(Action().BESHOT()); break;
            case 6: armadilloState = ArmadilloState.Death; FSM().ChangeState(Action().DEATH()); break;
        }
        // Runs after the local state switch. Numbers outside 0 to 6 change nothing here but are
        // still passed to the base.
        base.SetState(num);
    }
    public void RandState()
    {
        SetState(RandPattenValue());
    }
    public void SetRandPattenValue(int idle = 0, int move = 0, int attack1 = 0, int attack2 = 0,int raway=0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = attack1;
        pattenOp[3] = attack2;
        pattenOp[4] = raway;
    }
    public int RandPattenValue()
    {
        int sum = 0;
        for (int a = 0; a < pattenOp.Length; a++)
        {
            sum += pattenOp[a];
        }
        int value = 0;
        int result = 0;
        // Draws a value from 1 to sum inclusive and walks the weights. Example: with weights 10,
        // 50, 20, 20, 0 and value 45, Idle is skipped (45 > 10, leaving 35) and Move matches (35
        // <= 50), so 1 is returned. If every weight is 0, Range(1, 1) returns 1, nothing matches
        // and Idle (0) is returned.
        value = Random.Range(1, sum + 1);
        for (int a = 0; a < pattenOp.Length; a++)
        {
            // A weight of zero is skipped, so that state can never be drawn.
            if (pattenOp[a] > 0)
            {
                if (value <= pattenOp[a])
                {
                    result = a;
                    break;
                }
                else
                {
                    value -= pattenOp[a];
                }
            }
        }
        return result;
    }
    public void RotationBody(Vector3 value)
    {
        transform.eulerAngles = value;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn && GetDamageCheck() && collision.CompareTag("Bullet"))
        {
            AttackDamage getCol = collision.GetComponent<AttackDamage>();
            // A hitCount of 1 means the weak point has taken a hit whose bullet has not left yet.
            // In that case the body only clears the flag and deals no damage.
            if (hitCount == 0)
            {
                // Body hits deal a tenth of the bullet's damage with the last flag false, while
                // the weak point deals full damage with true.
                SetDamage(getCol, getCol.GetDamage(true)*0.1f, collision.transform.right, collision.ClosestPoint(collision.transform.position), false);
                BeShotEffect(collision.transform.position, 1f);
                // Bullets on the skill layer stay active and pass through.
                if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                {
                    collision.gameObject.SetActive(false);
                }
            }
            else if (hitCount == 1)
            {
                hitCount = 0;
            }
        }
    }
    public void CreateBullet()
    {
        // Throws up to two stones at double damage, stopping early if the pool is empty.
        for (int a = 0; a < 2; a++)
        {
            Mole_Stone bullet = bulletPool.Pop_Mole_Stone();
            if (bullet == null) { return; }
            bullet.SetKnockBackValue(knockBackValue);
            bullet.SetDamage(Damage*2);
            bullet.SetPosition(transform.position,myScale);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            if (collision.transform.CompareTag("Ground")
                || collision.transform.CompareTag("Attribute")
                || collision.gameObject.layer == (int)LayerNumber.Ground
                || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                // jumping is non-zero only while the boss is airborne, so this runs once per
                // landing. During Attack2 every landing also throws stones.
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                    if (armadilloState == ArmadilloState.Attack2)
                    {
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_MoleAppear", transform);
                        CreateBullet();
                    }
                }
            }
            if (collision.transform.CompareTag("Wall"))
            {
                if (armadilloState == ArmadilloState.Attack2)
                {
                    Bounce(collision);
                }
                else
                {
                    
                    // Outside Attack2, a wall hit makes a living boss draw a new state from the
                    // current weights.
                    if (LifeCheck())
                    {
                        RandState();
                    }
                }
            }
        }
    }
}
