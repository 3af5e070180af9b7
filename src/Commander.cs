/*
 * Runs a computer-controlled ally that follows the unit at index 0 of UnitManager's player list
 * and fights objects on the Enemy layer. Start builds a state machine in the WAIT state. While
 * playGame is set and the unit is not healing, each Update refreshes HP and ticks the machine.
 * Once playOn is also set, it reloads, looks for or checks targets, checks EnemyBullet objects,
 * moves near the followed unit and uses skills. SetState turns an integer code into both
 * currentState and a state-machine transition, and damage, death and revival all pass through it.
 * Die gives this unit to safeLife, which spawns a life object; SetRevive undoes part of what Die
 * disables.
 */
using UnityEngine;
//유닛 오브젝트랑 연결 스탯 넣어줌

//플레이어 공용으로들어가는 스크립트, 행동 스크립트(체력 등)는 가장 상위의 스크립트에서 관리
//점프, 방향전환(dir) 등은 하위 스크립트에서 관리
public class Commander : PlayerBase
{
    /// <summary>
    /// Created in Start, so FSM() returns null if called before Start has run.
    /// </summary>
    StateMachine<Commander> stateMachine;
    /// <summary>
    /// Supplies the state objects that SetState passes to the machine on each transition.
    /// </summary>
    Commander_Action action;

    /// <summary>
    /// Set to the Enemy layer in Start and passed to FIndEnemy on frames when no target is seen.
    /// </summary>
    public LayerMask charLayer;//적

    /// <summary>
    /// Gets this unit and its death position in Die so it can spawn the life object there.
    /// </summary>
    public SafeLife safeLife;

    /// <summary>
    /// Holds this same component, fetched in Awake, and is handed to safeLife.CreateLife in Die.
    /// </summary>
    Commander commander;

    /// <summary>
    /// Gates all AI behaviour in Update; while it is false, only the HP bar and the state machine
    /// run.
    /// </summary>
    public bool playOn = false;

    /// <summary>
    /// randtime counts up each frame in ReSetBestPlayerPosition. When it passes
    /// randBestPositiontime, which SetBestPlayerPosition re-rolls to 0–1.5 s, a new spot is chosen.
    /// </summary>
    float randBestPositiontime = 0;
    float randtime = 0;

    protected override void Awake()
    {
        base.Awake();
        commander = GetComponent<Commander>();
    }

    protected override void Start() //시작시 ally가 0번이고 동료 개체는 1~4명(최대 5)
    {
        base.Start();

        //플레이어 모드
        charLayer = LayerMask.GetMask("Enemy");

        stateMachine = new StateMachine<Commander>(this);
        action = new Commander_Action();

        stateMachine.SetCurrentState(action.WAIT());

        //오른쪽부터 시작
        dir = Vector2.right;

        AIStart();
    }

    private void FixedUpdate()
    {
        // jumping == 1 is the queued value from SetJump. The impulse waits until the body is not
        // falling faster than 0.1, so a jump queued in mid-fall fires only once the fall slows.
        if (jumping == 1 && Rigid2D.velocity.y > -0.1f)
        {
            Jump();
        }

        // While falling, the foot capsule turns solid again so it can land. BESHOT is left out so
        // the knockback from SuperKnockBack, which made the capsule a trigger, keeps passing
        // through.
        if (Rigid2D.velocity.y < 0 && currentState != CurrentState.BESHOT)
        {
            FCCol().isTrigger = false;
        }
    }

    private void Update()
    {

        if (playGame)
        {
            // While healing, everything is paused, including the HP bar following the unit and the
            // state machine updates.
            if (!healing)
            {
                MyHP();
                stateMachine.StateUpdate();
                if (playOn)
                {
                    if (!GetDie() && currentState != CurrentState.BESHOT)// 죽거나 맞으면 안됨 
                    {
                        ReRoad();//재장전
                        if (!TargetOn())
                        {
                            FIndEnemy(charLayer);
                        }
                        else if (TargetOn())
                        {
                            CheckEnemy();//적 거리 체크
                        }
                        // Runs while the followed unit is alive. While it is dead, this runs only
                        // if this unit is more than 0.1 away from its body.
                        if (Vector2.Distance(unit.transform.position, transform.position) > 0.1f || !unit.GetDie())
                        {
                            FindObj("EnemyBullet");
                            CheckPlayer();
                        }

                        //리스폰 위치면
                        ReSetBestPlayerPosition();

                        if (TargetOn())
                        {
                            CreateSkille("Bullet");//스킬값 체크
                            ActiveSkille();
                        }
                    }
                    else if (GetDie() && lifeObj.gameObject.activeInHierarchy)// 죽었음 
                    {
                        //부활모션 상태를 여기서 작동시키면 계속 리스폰 상태로 움직임
                        Die();
                    }

                    // Falling faster than 1.2 triggers DropCheck, which casts a short capsule
                    // below the foot to snap onto the ground.
                    if (Rigid2D.velocity.y < -1.2f)
                    {
                        DropCheck();
                    }
                }
            }
        }
        

    }

    //플레이어 데이터 등록
    protected override void SetAdversaryData()
    {
        base.SetAdversaryData();
        // The unit to follow is always players[0]; the cast requires that entry to derive from
        // NewCharaterBase.
        unit = (NewCharaterBase)UnitManager._instence.players[0];

    }
    //적 방향체크
    public void GetPlayerDir()
    {
        // dir becomes the full 2D unit vector toward the followed unit, including y. The
        // repositioning methods below flatten it to ±1 on x instead.
        dir = (unit.transform.position - transform.position).normalized;
        SetDirAni();
    }

    //거리에 따른 근본있는 .... 스캠법
    public void CheckPlayer()
    {
        // Being more than 10 apart on x forces o_chance to 100. On coming back within range,
        // SetOBJChance runs only while the value is still 100, so once per return.
        if(Mathf.Abs(unit.transform.position.x - transform.position.x) > 10)
        {
            o_chance = 100;
        }
        else
        {
            if(o_chance == 100)
                SetOBJChance();
        }
    }

    /// <summary>
    /// Called every active frame. When GetBestPosition falls under 0.01, horizontal movement stops
    /// and the last heading is kept in previousDirX, to be restored once the spot is out of reach
    /// again.
    /// </summary>
    public void ReSetBestPlayerPosition()
    {
        //원하는 위치일때 방향을 0으로 아니면 이동
        if (GetBestPosition() < 0.01f)
        {
            if(dir.x != 0)
            {
                previousDirX = dir.x;
                dir.x = 0;
            }
        }
        else if (GetBestPosition() > 0.01f)
        {
            // A value of exactly 0.01 matches neither branch and leaves dir as it was.
            if(dir.x == 0)
                dir.x = previousDirX;
        }

        randtime += Time.deltaTime;
        if (randtime > randBestPositiontime && !unit.GetDie())
        {
            SetBestPlayerPosition();
            randtime = 0;
        }
        else if (unit.GetDie() && Mathf.Abs(unit.transform.position.x - transform.position.x) > 0.1f)
        {
            // When the followed unit is dead, this unit walks straight to its x position with dir
            // flattened to ±1, 0. Within 0.1 of it, nothing changes.
            bestPosition = unit.transform.position;
            dir = (bestPosition - transform.position).normalized;
            if(dir.x > 0)
            {
                dir.x = 1;
            }
            else if(dir.x < 0)
            {
                dir.x = -1;
            }
            dir.y = 0;
            SetDirAni();
        }



    }

    //위치
    public void SetBestPlayerPosition()
    {
        //랜덤값 형성
        //로컬위치 + 위치
        randBestPositiontime  = Random.Range(0f, 1.5f);
        // The x offset runs along the followed unit's facing: the range difference × 0.01 × a
        // random 0.5–0.9. With ranges 800 and 500 and a roll of 70, it is 300 × 0.01 × 0.7 = 2.1.
        // A longer own range makes it negative, which puts the spot behind that facing.
        bestPosition.x = unit.transform.right.x * ((unit.Data.bulletDistance - Data.bulletDistance) * 0.01f * (Random.Range(50f, 90f) * 0.01f));
        bestPosition += unit.transform.position;
        dir = (bestPosition - transform.position).normalized;
        // Only the sign of the heading is kept, so walking speed does not depend on the distance
        // to the spot.
        if (dir.x > 0)
        {
            dir.x = 1;
        }
        else if (dir.x < 0)
        {
            dir.x = -1;
        }
        dir.y = 0;
        SetDirAni();
    }


    //객체가 죽으면 불꽃 날라가면서 라이프 만들도록 세팅(불꽃 체력의 절반으로 생성됨)
    public void Die()
    {
        // Hiding lifeObj below is what keeps Update from calling Die again, because that branch
        // requires lifeObj to be active.
        unit.CommanderVoiceSound("_bound");
        SetDamageCheck(false);
        Ani.SetBool("Death", true);
        SetState((int)CurrentState.DIE);
        SetDir(Vector3.right);//우측방향으로 되돌림
        SetDirAni();
        // The life object is spawned at the death position before this unit's own life object is
        // hidden.
        safeLife.CreateLife(commander, transform.position);//라이프 만들어주고
        lifeObj.gameObject.SetActive(false);


        Bar.gameObject.SetActive(false);
        // SetRevive turns the body collider back on, along with damage and lifeObj; the HP bar
        // stays hidden until something else shows it.
        BCol().enabled = false;

       
    }




    //상태머신
    public StateMachine<Commander> FSM()
    {
        return stateMachine;
    }

    public Commander_Action Action()
    {
        return action;
    }

    public override int GetCurrentState()
    {
        return (int)currentState;
    }

    //방향 전환
    public Vector3 GetDir()
    {
        return dir;
    }
    public void SetDir(Vector3 _dir)
    {
        dir = _dir;
    }

    /// <summary>
    /// Uses the same facing rule as SetDirAni, but for any vector and without the SHOOT exception;
    /// an x of zero keeps the current rotation.
    /// </summary>
    public void SetSelfDirAni(Vector3 _dir)
    {
        if (_dir.x < 0)
        {
            transform.eulerAngles = rot;
        }
        else if (_dir.x > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Changes only the enum and leaves the machine's state as it is; SetState changes both.
    /// </summary>
    public void SetCurrentState(int _state)
    {
        currentState = (CurrentState)_state;
    }

    //상태머신 현재상황 숫자로 만들기
    public override void SetState(int state)
    {
        // Codes other than the five listed only reach base.SetState, and the machine keeps its
        // current state.
        base.SetState(state);
        switch (state)
        {
            case (int)CurrentState.IDLE:
                currentState = CurrentState.IDLE;
                FSM().ChangeState(Action().IDLE());
                break;
            case (int)CurrentState.RUN:
                currentState = CurrentState.RUN;
                FSM().ChangeState(Action().RUN());
                break;
            case (int)CurrentState.SHOOT:
                currentState = CurrentState.SHOOT;
                FSM().ChangeState(Action().SHOOT());
                break;
            case (int)CurrentState.DIE:
                currentState = CurrentState.DIE;
                FSM().ChangeState(Action().DIE());
                break;
            case (int)CurrentState.BESHOT:
                currentState = CurrentState.BESHOT;
                FSM().ChangeState(Action().BESHOT());
                break;
        }
    }

    //SHOOT중이 아닐 때 방향정하는거임
    public void SetDirAni()
    {
        // While shooting, the facing is frozen so movement cannot flip it. Otherwise a negative x
        // applies rot, a positive x resets rotation to zero, and an x of zero leaves it.
        if (currentState != CurrentState.SHOOT)
        {
            if (dir.x < 0)
            {
                transform.eulerAngles = rot;
            }
            else if (dir.x > 0)
            {
                transform.eulerAngles = Vector3.zero;
            }
        }
    }

    //부활
    public void SetRevive()
    {
        //상태 초기화
        SetState((int)CurrentState.IDLE);

        // Undoes the lifeObj hiding, the damage lock and the body-collider disabling that Die
        // performed.
        lifeObj.gameObject.SetActive(true);
        SetDamageCheck(true);
        BCol().enabled = true;
    }
    //오브젝트 데미지
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only bodies on the OBJ layer hurt, and only at a horizontal relative speed above 2. The
        // damage is negated because DamageCheck adds its argument to hp.
        if(collision.gameObject.layer == (int)LayerNumber.OBJ)
        {
            if(collision.relativeVelocity.x > 2 || collision.relativeVelocity.x < -2)
            {
                DamageCheck(-collision.gameObject.GetComponent<OBJFunction>().GetDamage(),transform.position);
            }
        }
        
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // MyTriggerEnter sees every trigger before the damage filter below is applied.
        MyTriggerEnter(collision);
        if (GetDamageCheck()) //damagecheck 불값에 영향을 받는건 가끔 예외처리 되버림
        {
            // Counts as a hit if the object is named BOOM and tagged EnemyBullet, or if it is on
            // the BossAttack layer or tagged BOOMOBJ while alive. Because && binds tighter than
            // ||, the alive test covers only the second group.
            if (collision.gameObject.name == "BOOM" && collision.transform.CompareTag("EnemyBullet") ||
            (collision.gameObject.layer == (int)LayerNumber.BossAttack || collision.CompareTag("BOOMOBJ")) && !GetDie())//보스 분신 폭발에도 얻어맞아야함
            {
                CommanderVoiceSound("_damage");
                SetState((int)CurrentState.BESHOT);
                // The knockback strength comes from the same AttackDamage component; DamageCheck
                // receives the damage negated.
                enemyDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
                DamageCheck(-enemyDamage, collision.ClosestPoint(transform.position));
                SuperKnockBack(collision.transform, collision.gameObject.GetComponent<AttackDamage>().GetKnockBackValue());
            }
        }
    }


}
