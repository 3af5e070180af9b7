/*
 * Drives the hedgehog boss through a state machine that Update ticks each frame while playGame is
 * set. The machine is built in Start over the shared Boss_Hedgehog_Action state objects. Each
 * state's Start loads six weights with SetRandPattenValue. RandState later draws an index from
 * those weights and passes it to SetState, whose case numbers match the weight slots. The class
 * also fires needles from the bullet pool and toggles a contact-damage child. Wall hits become a
 * new random state, and bullet hits become damage.
 */
using UnityEngine;


public class Boss_Hedgehog : BossBase {
    private StateMachine<Boss_Hedgehog> stateMachine;
    private Boss_Hedgehog_Action action;

    /// <summary>
    /// Weights for states 0 to 5, in SetState order. With only six slots, BeShot (6) and Death (7)
    /// are never drawn at random.
    /// </summary>
    private int[] pattenOp;

    private EmptyAttack bodyAttack;
    private Vector3 needlePt;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        action = new Boss_Hedgehog_Action();

        stateMachine = new StateMachine<Boss_Hedgehog>(this);
        stateMachine.SetCurrentState(Action().IDLE());

        pattenOp = new int[6];

        SetDamageCheck(true);

        WeekNess(false);

        // Child index 3 is the contact-damage hitbox. Reordering the children breaks this lookup
        // and the child 1 muzzle lookup in the bullet methods.
        bodyAttack = this.transform.GetChild(3).GetComponent<EmptyAttack>();
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(this.Damage);

        BodyAttack(true);

        bulletPool.SetCreate((int)BossWeapon.Hedgehog);

        FIndEnemy();
        setOn = true;
    }

    void Update ()
    {
        if(playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }

    }

    //바디 공격 온오프
    public void BodyAttack(bool on)
    {
        bodyAttack.gameObject.SetActive(on);
    }

    //바디 공격 위치 및 크기 설정
    public void SetBodyBoxCol(Vector2 oxy, Vector2 sxy)
    {
        bodyAttack.SetBoxColSize(oxy, sxy);
    }
    
    //상태 머신
    public StateMachine<Boss_Hedgehog> FSM()
    {
        return stateMachine;
    }

    //상태 가져오기
    public Boss_Hedgehog_Action Action()
    {
        return action;
    }

    //상태 변경
    public override void SetState(int num)
    {
        // Numbers outside 0 to 7 change no local state but still reach base.SetState.
        switch(num)
        {
            case 0: FSM().ChangeState(Action().IDLE());
                    break;
            case 1: FSM().ChangeState(Action().MOVE());
                    break;
            case 2: FSM().ChangeState(Action().ATTACK());
                    break;
            case 3: FSM().ChangeState(Action().STAND());
                    break;
            case 4: FSM().ChangeState(Action().RUNAWAY());
                    break;
            case 5: FSM().ChangeState(Action().ATTACK2());
                    break;
            case 6: FSM().ChangeState(Action().BESHOT());
                    break;
            case 7: FSM().ChangeState(Action().DEATH());
                    break;
        }

        base.SetState(num);
    }

    //랜덤으로 상태 결정
    public void RandState()
    {
        SetState(RandPattenValue());

    }

    //패턴 우선순위 설정
    public void SetRandPattenValue(int idle = 0, int move = 0, int attack = 0, int stand = 0, int rAway = 0, int attack2 = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = attack;
        pattenOp[3] = stand;
        pattenOp[4] = rAway;
        pattenOp[5] = attack2;
    }

    //패턴 우선순위에 따라 상태정보 반환
    public int RandPattenValue()
    {
        // Weighted draw: sum the weights, pick rand in 1..sum, then walk the slots, subtracting
        // each weight until rand fits. Idle's weights (0,50,20,30,0,0) sum to 100. A rand of 60
        // passes slot 1 (60 > 50, leaving 10) and lands in slot 2, Attack. Zero-weight slots are
        // skipped and can never win. If every weight is zero, Random.Range(1, 1) returns 1, no
        // slot matches, and 0 (Idle) is returned.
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

    //총알 생성
    public void CreateBullet(int num, int _speed)
    {
        // When the pool gives no needle, the shot and its sound are skipped.
        Hedgehog_Needle needle =bulletPool.Pop_Hedgehog_Needle();
        if (needle == null)
            return;

        needle.SetKnockBackValue(knockBackValue);

        // Child 1 marks the muzzle. num is passed through to SetPosition together with the boss
        // scale and speed.
        needlePt = this.transform.GetChild(1).position;
        needle.SetDamage(Data.damage);
        needle.SetPosition(needlePt, num, myScale, _speed);

        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HedgehogBullet", this.transform);
    }

    //총알 생성2
    public void CreateBullet2(int _speed, float _angle)
    {
        Hedgehog_Needle needle = bulletPool.Pop_Hedgehog_Needle();
        if (needle == null)
            return;

        needle.SetKnockBackValue(knockBackValue);

        needlePt = this.transform.GetChild(1).position;
        needle.SetDamage(Data.damage);
        // Unlike CreateBullet, this aims with the boss rotation plus an explicit angle and plays
        // no sound.
        needle.SetPosition(needlePt, this.transform.eulerAngles, myScale, _speed, _angle);
    }

    //벽이랑 부딪칠 시 상태 변경
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(setOn)
        {
            if (collision.transform.CompareTag("Wall"))
            {
                // LifeCheck gates the re-roll, so a wall contact while it is false leaves the
                // current state running.
                if (LifeCheck())
                {
                    RandState();
                }
            }
        }
    }

    //오브젝트 끼리의 충돌감지
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(setOn)
        {
            // Hits count only while damage checking is on, and BeShot and Death turn it off.
            if (GetDamageCheck() && collision.CompareTag("Bullet"))
            {
                AttackDamage dm = collision.GetComponent<AttackDamage>();

                // With hitCount 0 the bullet deals 10% of its GetDamage(true) value, so 50 becomes
                // 5. With hitCount 1 the hit does no damage and the counter resets to 0.
                if (hitCount == 0)
                {
                    SetDamage(dm, dm.GetDamage(true) * 0.1f, collision.transform.right, collision.ClosestPoint(collision.transform.position), false);
                    BeShotEffect(collision.transform.position, 1.0f);

                    // Bullets on the Skilles layer stay active after hitting, and all others are
                    // disabled.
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
