/*
 * Drives the hermit crab boss the same way as the hedgehog: a state machine ticked in Update while
 * playGame is set, states that load five weights on entry, and a weighted random draw that feeds
 * SetState. SetState also records the chosen state in hermitCrabState, which CreateBullet reads to
 * choose the shot offset. CreateBullet in turn writes bulletCount, which the attack states poll
 * before moving on. Wall contacts re-roll the state, and bullet hits become damage.
 */
using UnityEngine;


public class Boss_HermitCrab : BossBase {
    private StateMachine<Boss_HermitCrab> stateMachine;
    private Boss_HermitCrab_Action action;

    /// <summary>
    /// Five weights for states 0 to 4, so BeShot (5) and Death (6) are never drawn at random.
    /// </summary>
    public int[] pattenOp;

    private EmptyAttack bodyAttack;
    /// <summary>
    /// Child 4, switched on only during Idle.
    /// </summary>
    private GameObject idleCol;

    private HermitCrabState hermitCrabState;

    public int bulletCount; // 총알 숫자

    private float bulletMoveSpeed; // 총알 속도

    private Vector3 shootDir;// 랜덤 슈팅시 총알 샤프트 방향

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
	{
		base.Start();

        stateMachine = new StateMachine<Boss_HermitCrab>(this);
        action = new Boss_HermitCrab_Action();
        stateMachine.SetCurrentState(Action().IDLE());

        pattenOp = new int[5];

        SetDamageCheck(true);
        bodyAttack = this.transform.GetChild(3).GetComponent<EmptyAttack>();
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(this.Damage);

        // The contact hitbox (child 3) starts off and is enabled only by the attack states and
        // BeShot.
        bodyAttack.gameObject.SetActive(false);

        bulletPool.SetCreate((int)BossWeapon.HermitCrab);

        FIndEnemy();
        setOn = true;

        idleCol = this.transform.GetChild(4).gameObject;
    }
	
	// Update is called once per frame
	void Update ()
	{
        if(playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }
    
    public void SetCol(bool on)
    {
        idleCol.SetActive(on);
    }
    
    public void BodyAttack(bool on)
    {
        bodyAttack.gameObject.SetActive(on);
    }

    public StateMachine<Boss_HermitCrab> FSM()
    {
        return stateMachine;
    }

    public Boss_HermitCrab_Action Action()
    {
        return action;
    }

    public override void SetState(int num)
    {
        // hermitCrabState mirrors the FSM state, and numbers outside 0 to 6 leave both unchanged.
        switch (num)
        {
            case 0:
                hermitCrabState = HermitCrabState.Idle;
                FSM().ChangeState(Action().IDLE());
                break;
            case 1:
                hermitCrabState = HermitCrabState.Move;
                FSM().ChangeState(Action().MOVE());
                break;
            case 2:
                hermitCrabState = HermitCrabState.Attack_A;
                FSM().ChangeState(Action().ATTACK_A());
                break;
            case 3:
                hermitCrabState = HermitCrabState.Attack_B;
                FSM().ChangeState(Action().ATTACK_B());
                break;
            case 4:
                hermitCrabState = HermitCrabState.RunAway;
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 5:
                hermitCrabState = HermitCrabState.BeShot;
                FSM().ChangeState(Action().BESHOT());
                break;
            case 6:
                hermitCrabState = HermitCrabState.Death;
                FSM().ChangeState(Action().DEATH());
                break;
        }

        base.SetState(num);
    }

    //패턴 우선순위 설정
    public void SetRandPattenValue(int idle = 0, int move = 0, int attack_A = 0, int attack_B = 0, int raway = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = attack_A;
        pattenOp[3] = attack_B;
        pattenOp[4] = raway;
    }

    //랜덤으로 상태 결정
    public void RandState()
    {
        SetState(RandPattenValue());

    }

    //패턴 우선순위에 따라 상태정보 반환
    public int RandPattenValue()
    {
        // Same weighted draw as the hedgehog's. Move's weights (10,10,40,40,0) sum to 100, and a
        // rand of 55 passes slots 0 and 1 (55-10-10 = 35) to land in slot 2, Attack_A. With all
        // weights zero it returns 0.
        int max = 0;
        for (int i = 0; i < pattenOp.Length; i++)
        {
            max += pattenOp[i];
        }
        int rand = 0;
        int pop = 0;
        rand = Random.Range(1, max + 1);
        for (int i = 0; i < pattenOp.Length; i++)
        {
            if (pattenOp[i] > 0)
            {
                if (rand <= pattenOp[i])
                {
                    pop = i;
                    break;
                }
                else
                {
                    rand -= pattenOp[i];
                }
            }
        }
        return pop;
    }

    //생성되는 총알 수 초기화
    public void ReSetBullet()
    {
        bulletCount = 0;
    }

    //총알 무브 스피드
    public void SetBulletMoveSpeed(int num)
    {
        bulletMoveSpeed = num;
    }

    // 총알 생성
    public void CreateBullet(int num)
    {
        // With no pooled water the call returns before bulletCount is updated, so an attack state
        // waiting on that count keeps waiting.
        HermitCrab_Water water = bulletPool.Pop_Water();
        if (water == null)
            return;

        // Attack_A shoots with no offset and Attack_B with Vector3.up. In any other state,
        // shootDir keeps its last value.
        if(hermitCrabState == HermitCrabState.Attack_A)
            shootDir = Vector3.zero;
        else if(hermitCrabState == HermitCrabState.Attack_B)
            shootDir = Vector3.up;

        water.SetKnockBackValue(knockBackValue);
        water.SetDamage(Data.damage);
        // Shots leave child 1, aimed along the normalized vector from the boss to charObj, so
        // charObj must be set here.
        water.SetPosition(this.transform.GetChild(1).position, this.transform.eulerAngles, (charObj.position - this.transform.position).normalized, shootDir, myScale, bulletMoveSpeed);

        // bulletCount records the index passed in, not a running total, so a call with num 3
        // satisfies Attack_B's bulletCount >= 3 check at once.
        bulletCount = num;
    }

    //벽이랑 부딪칠 시 상태 변경
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            if (collision.transform.CompareTag("Wall"))
            {
                if (LifeCheck())
                {
                    RandState();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn)
        {
            if (GetDamageCheck() && collision.CompareTag("Bullet"))
            {
                AttackDamage dm = collision.GetComponent<AttackDamage>();

                // With hitCount 0 the bullet deals 10% of its GetDamage(true) value. With hitCount
                // 1 the counter resets without damage, and bullets on the Skilles layer are never
                // disabled.
                if (hitCount == 0)
                {
                    SetDamage(dm, dm.GetDamage(true) * 0.1f, collision.transform.right, collision.ClosestPoint(collision.transform.position), false);
                    BeShotEffect(collision.transform.position, 1.0f);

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

    }
}
