/*
 * Drives the controllable character through a StateMachine whose Idle, Run, Shoot, Die and BeShot
 * states live in Player_Action. SetState is the switch that records currentState and changes the
 * machine's state. While playGame is set and healing is not, Update refreshes health, runs the
 * current state, advances the bullet cooldown and runs skills. It calls Die once when the die flag
 * is up while the life object is still active. FIndEnemy picks the nearest visible enemy in front
 * for auto-aim. Collisions and triggers apply damage, knockback and healing, and show or hide the
 * button held in b.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : NewCharaterBase
{
    private StateMachine<Player> stateMachine;
    private Player_Action action;
    private float enemyDamage;
    private Player player;
    public SafeLife safeLife;
    Rect rect;
    public Transform autoTarget;
    public CameraMove mainCamera;
    public CameraFilterPack_Color_GrayScale grayScale;
    private LayerMask layer;
    public float asdsad;
    public bool shotOn;
    float delay;
    public GameObject b;
    private bool downCheck;
    public float lookDis;
    public float innerVector;
    public float viewDis;
    public float dot;
    public float angle;
    public float targetDis;
    public float angleBullet;
    public Transform charObj;
    Transform previousChar;

    protected override void Awake()
    {
        base.Awake();
        player = GetComponent<Player>();
    }

    protected override void Start()
    {
        base.Start();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMove>();
        stateMachine = new StateMachine<Player>(this);
        action = new Player_Action();
        // Sets the Idle state on the machine directly, so Player.SetState and its base call do not
        // run at startup.
        stateMachine.SetCurrentState(action.IDLE());
        // An angle of 90 makes FIndEnemy's cone threshold cos 90°, which is about 0, so every
        // enemy strictly in front counts.
        angle = 90f;
        layer = LayerMask.GetMask("Enemy");

        grayScale = mainCamera.GetComponent<CameraFilterPack_Color_GrayScale>();
    }

    void FixedUpdate()
    {
        // While jumping is 1 and the body is no longer falling faster than 0.1, Jump(0f) runs
        // every physics step and the button is hidden.
        if(jumping == 1 && Rigid2D.velocity.y > -0.1f)
        {
            Jump(0f);
            if (b != null)
            {
                b.SetActive(false);
            }

        }

        // Once the body moves downward outside BESHOT, the FCCol collider stops being a trigger.
        // During BESHOT, BeShot.Update clears the trigger flag itself when the state ends.
        if(Rigid2D.velocity.y < 0f && currentState != CurrentState.BESHOT)
        {
            FCCol().isTrigger = false;
        }
        asdsad = Rigid2D.velocity.y;
    }

    void Update()
    {
        if (playGame && !healing)
        {
            MyHP();
            stateMachine.StateUpdate();

            BulletDelay();

            if (!GetDie())
            {
                ActiveSkille();
            }
            else if (GetDie() && lifeObj.gameObject.activeInHierarchy)
            {
                // Die deactivates lifeObj, so this branch runs once per death until SetRevive
                // reactivates it.
                Die();
            }
            if (Rigid2D.velocity.y < -1.2f)
            {
                DropCheck();
            }

        }
    }

	public void Die()
    {
        BCol().enabled = false;
        Ani.SetBool("Death", true);
        SetState((int)CurrentState.DIE);
        safeLife.CreateLife(player, this.transform.position);
        lifeObj.gameObject.SetActive(false);
        Bar.gameObject.SetActive(false);
        // Damage checks stay off while dead, so OnTriggerEnter2D ignores bullets and heals alike
        // until SetRevive.
        SetDamageCheck(false);
    }

    public void SetRevive()
    {
        SetState((int)CurrentState.IDLE);
        lifeObj.gameObject.SetActive(true);
        SetDamageCheck(true);
        BCol().enabled = true;
    }

    public StateMachine<Player> FSM()
    {
        return stateMachine;
    }

    public Player_Action Action()
    {
        return action;
    }

    public void SetDirAni()
    {
        // Facing is not flipped while shooting. A zero dir.x leaves the current facing, and rot
        // (0, 180, 0) from UnitBase.Awake faces left.
        if(currentState != CurrentState.SHOOT)
        {
            if (dir.x < 0f)
            {
                transform.eulerAngles = rot;
            }
            else if (dir.x > 0f)
            {
                transform.eulerAngles = Vector3.zero;
            }
        }
    }

    public void SetDirection(float _dir)
    {
        if (_dir < 0f)
        {
            transform.eulerAngles = rot;
        }
        else if (_dir > 0f)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    public void SetDir(Vector3 _dir)
    {
        dir = _dir;
    }

    public Vector3 GetDir()
    {
        return dir;
    }

    public override void SetState(int state)
    {
        // The base runs first. A value outside the five cases below reaches only the base and
        // leaves the machine's state unchanged.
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

    public void SetCurrentState(int _state)
    {
        // Only records the value without changing the machine's state; each state's Start calls
        // this to keep currentState in step.
        currentState = (CurrentState)_state;
    }

    public override int GetCurrentState()
    {
        return (int)currentState;
    }

    public void BulletDelay()
    {
        // The cooldown counts only while bullets remain and the gun is not ready, and it needs
        // strictly more than attackSpeed. With attackSpeed 0.5 at 60 fps, the gun is ready on the
        // 31st frame and the timer restarts from 0.
        if(GetBulletCount() > 0 && !gunReadyOn)
        {
            delay += Time.deltaTime;
            if(delay > Data.attackSpeed)
            {
                gunReadyOn = true;
                delay = 0f;
            }
        }
    }

    public void SetButton(GameObject _b)
    {
        b = _b;
    }

    public bool GetDownCheck()
    {
        return downCheck;
    }

    public void ShotBullet()
    {
        // Fires only when BulletDelay has set gunReadyOn and shotOn is held, and it switches
        // target mode on if it was off.
        if (gunReadyOn && shotOn)
        {
            if (!TargetOn())
            {
                SetTargetOn(true);
            }
            CreateBullet("Bullet");
        }
    }

    public void FIndEnemy()
    {
        // A value of -1 means no target has been chosen yet, so the first enemy that qualifies is
        // always taken.
        lookDis = -1f;
        innerVector = Mathf.Cos(Mathf.Deg2Rad * angle);
        // A bulletDistance of 500 gives a view distance of 500 × 0.01 × 1.3 + 1 = 7.5.
        viewDis = Data.bulletDistance * .01f * 1.3f + 1f;
        charObj = null;

        for (int i = 0; i < adversary.Count; i++)
        {
            if (Vector2.Distance(adversary[i].transform.position, transform.position) < viewDis)
            {
                // transform.right turns with the 180° y rotation, so the cone always points the
                // way the player faces.
                dot = Vector2.Dot((adversary[i].transform.position - transform.position).normalized, transform.right);

                if (dot > innerVector)
                {
                    // Targets are ranked by horizontal distance only, and on a tie the earlier
                    // list entry wins. Enemies whose child 1 is inactive are skipped.
                    targetDis = Mathf.Abs(adversary[i].transform.position.x - transform.position.x);

                    if (targetDis < lookDis || lookDis == -1f)
                    {
                        if (adversary[i].transform.GetChild(1).gameObject.activeSelf)
                        {
                                lookDis = targetDis;
                                charObj = adversary[i].transform;
                        }
                    }
                }
            }
        }
        
        angleBullet = 0f;
        if (charObj != null)
        {
            targetDis = Mathf.Abs(charObj.transform.position.x - transform.position.x);
            // Atan of dy/dx gives -90° to 90° whatever side the target is on. For dy 1 and dx -2
            // this is atan(-0.5), about -26.6°. A dx of 0 yields ±90°.
            angleBullet = (Mathf.Atan((charObj.position - transform.position).y / (charObj.position - transform.position).x) * Mathf.Rad2Deg );

            if (viewDis > targetDis)
            {
                // The aim marker follows the target only while the target's child 1 is active in
                // the hierarchy.
                if (charObj.GetChild(1).gameObject.activeInHierarchy)
                {
                    if (!autoTarget.gameObject.activeInHierarchy)
                    {
                        autoTarget.gameObject.SetActive(true);
                    }
                    autoTarget.transform.position = charObj.position;
                }
            }
            else
            {
                if(autoTarget.gameObject.activeInHierarchy)
                    autoTarget.gameObject.SetActive(false);
            }
        }
        else
        {
            if (autoTarget.gameObject.activeInHierarchy)
                autoTarget.gameObject.SetActive(false);

        }

        // The gun angle and aim are reapplied on every call, with 0 when no target was found.
        SetGun(angleBullet);
        SetAngle();

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Touching "Col" shows the button unless running and sets downCheck. Touching "Ground"
        // hides the button and clears downCheck.
        if (collision.transform.CompareTag("Col"))
        {
            if (currentState != CurrentState.RUN && b != null)
            {
                b.SetActive(true);
            }
            downCheck = true;
        }
        if (collision.transform.CompareTag("Ground"))
        {
            if (b != null)
            {
                b.SetActive(false);
            }
            downCheck = false;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == (int)LayerNumber.OBJ)
        {
            // Damage from the OBJ layer needs a horizontal relative speed above 2 either way: 2.5
            // or -2.5 hurts, 1.8 does not. The damage is negated before DamageCheck.
            if(collision.relativeVelocity.x  > 2f || collision.relativeVelocity.x < -2f)
            {
                DamageCheck(-collision.gameObject.GetComponent<OBJFunction>().GetDamage(),transform.position);
            }

        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Every trigger effect, healing included, needs damage checks on, so heals do nothing
        // during BeShot and after death.
        if (GetDamageCheck())
        {
            // Ordinary enemy bullets not named "BOOM" and not on the boss layer deal
            // GetDamage(true) with normal knockback and leave the state unchanged.
            if (collision.gameObject.name != "BOOM" && collision.CompareTag("EnemyBullet") && lifeObj.gameObject.activeSelf && collision.gameObject.layer != (int)LayerNumber.BossAttack)
            {
                enemyDamage = collision.GetComponent<AttackDamage>().GetDamage(true);
                DamageCheck(-enemyDamage, collision.ClosestPoint(this.transform.position));
                KnockBack(collision.transform, enemyDamage);
                mainCamera.SetShake();
            }
            // Explosions, boss attacks and "BOOMOBJ" hits enter BESHOT first, and BeShot.Start
            // then turns damage checks off, so following hits are ignored until that state ends.
            if ((collision.gameObject.name == "BOOM" && collision.transform.CompareTag("EnemyBullet")) || collision.gameObject.layer == (int)LayerNumber.BossAttack || collision.CompareTag("BOOMOBJ"))
            {
                
                if (!GetDie())
                {
                    CommanderVoiceSound("_damage");
                    SetState((int)CurrentState.BESHOT);
                    enemyDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
                    DamageCheck(-enemyDamage, collision.ClosestPoint(this.transform.position));

                    SuperKnockBack(collision.transform, collision.gameObject.GetComponent<AttackDamage>().GetKnockBackValue());
                    mainCamera.SetShake();
                }
            }

            if (collision.transform.CompareTag("Heal"))
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HealHit", transform);
                enemyDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
                // Heal damage is passed positive, so DamageCheck adds it to health.
                DamageCheck(enemyDamage, collision.ClosestPoint(this.transform.position));
            }
        }

    }
}

/// <summary>
/// One instance of each state is reused for every transition, so fields such as delay, dir and die
/// carry over between entries unless a Start resets them.
/// </summary>
public class Player_Action
{
    private Idle idle;
    private Run run;
    private Shoot shoot;
    private Die die;
    private BeShot beShot;

    public Player_Action()
    {
        idle = new Idle();
        run = new Run();
        shoot = new Shoot();
        die = new Die();
        beShot = new BeShot();
    }
    public Idle IDLE()
    {
        return idle;
    }

    public Run RUN()
    {
        return run;
    }

    public Shoot SHOOT()
    {
        return shoot;
    }

    public Die DIE()
    {
        return die;
    }

    public BeShot BESHOT()
    {
        return beShot;
    }

    public class Idle : State<Player>
    {
        public override void Start(Player obj)
        {
            obj.SetAngle();
            obj.Ani.SetBool("Run", false);
            obj.SetCurrentState((int)CurrentState.IDLE);

        }

        public override void Update(Player obj)
        {
            // Any non-zero direction switches to Run.
            if (obj.GetDir().x != 0f || obj.GetDir().y != 0f)
            {
                obj.SetState((int)CurrentState.RUN);
            }
        }

        public override void End(Player obj)
        {

        }


    }

    public class Run : State<Player>
    {
        private Vector3 dir;
        public override void Start(Player obj)
        {
            obj.SetDirAni();
            dir = obj.GetDir();
            obj.SetCurrentState((int)CurrentState.RUN);
            obj.Ani.SetBool("Run", true);
            // Run moves at 1% of the data speed, and leaving Shoot or Die sets 2%. A moveSpeed of
            // 300 gives 3 here and 6 after those states.
            obj.MoveSpeed = obj.Data.moveSpeed * 0.01f;

        }

        public override void Update(Player obj)
        {
            obj.Movement();

            if (obj.GetDir().x == 0f && obj.GetDir().y == 0f)
            {
                obj.SetState((int)CurrentState.IDLE);
            }
            else if (dir.x != obj.GetDir().x || dir.y != obj.GetDir().y)
            {
                obj.SetDirAni();
                dir = obj.GetDir();
            }


            // Holding fire with bullets left moves to Shoot. That state also handles movement, so
            // running and shooting can happen together.
            if (obj.shotOn && obj.GetBulletCount() > 0)
            {
                obj.SetState((int)CurrentState.SHOOT);
            }

        }
        public override void End(Player obj)
        {

        }


    }
    public class Shoot : State<Player>
    {
        float delay;
        private Vector3 dir;
        public override void Start(Player obj)
        {
            obj.SetCurrentState((int)CurrentState.SHOOT);
            obj.targetCheck = true;
            obj.SetTargetOn(true);
        }

        public override void Update(Player obj)
        {
            obj.Movement();

            // The Run animation follows movement because Shoot covers both standing and moving
            // fire.
            if (obj.GetDir() == Vector3.zero && obj.Ani.GetBool("Run"))
            {
                obj.Ani.SetBool("Run", false);
            }
            else if (obj.GetDir() != Vector3.zero && !obj.Ani.GetBool("Run"))
            {
                obj.Ani.SetBool("Run", true);
            }


            if (obj.GetDir() != Vector3.zero)
            {
                if (dir.x != obj.GetDir().x || dir.y != obj.GetDir().y)
                {
                    obj.SetDirAni();
                    dir = obj.GetDir();
                }
            }


            // Sniper rifles are not fired automatically from this state.
            if (obj.GunType != TypeOfGun.SNIPERRIFLE)
            {
                obj.ShotBullet();
            }
            if (!obj.shotOn)
            {
                // Releasing fire changes the machine's state directly, so base.SetState is skipped
                // and Idle.Start records the current state.
                obj.FSM().ChangeState(obj.Action().IDLE());
                obj.targetCheck = false;
                obj.SetTargetOn(false);
            }

        }
        public override void End(Player obj)
        {
            obj.MoveSpeed = obj.Data.moveSpeed * .02f;
            obj.SetTargetOn(false);
        }


    }
    public class Die : State<Player>
    {
        float delay;
        private Vector3 dir;
        bool die;
        public bool noDieGame;
        float dieTime;
        public override void Start(Player obj)
        {
            die = false;
            delay = 0f;
            obj.SetDirAni();
            dir = obj.GetDir();
            obj.Ani.SetBool("Run", false);
            // The value recorded here is Death, not DIE, which SetState uses.
            obj.SetCurrentState((int)CurrentState.Death);
            // Movement while dying is 0.4% of the data speed; 300 gives 1.2.
            obj.MoveSpeed = obj.Data.moveSpeed * .02f * .2f;
            obj.mainCamera.redBar.NotOff(true);
            // Random.Range with ints excludes the maximum, so the gender prefix gets 1 or 2
            // appended.
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
            obj.CommanderVoiceSound("_help");
            dieTime = obj.reviveTime;
        }

        public override void Update(Player obj)
        {
            if (dir.x != obj.GetDir().x || dir.y != obj.GetDir().y)
            {
                obj.SetDirAni();
                dir = obj.GetDir();
            }

            // If the die flag has been cleared, for example by a revive, the player comes back at
            // once, and this state's End has already cleared the grey-out.
            if (!obj.GetDie())
            {
                obj.SetRevive();
                return;
            }

            if (!die)
            {
                obj.DieMove();
                delay += Time.deltaTime;
                // The grey fade rises as delay over dieTime. With a dieTime of 5, after 2.5 s it
                // is 0.5. A dieTime of 0 reaches 1 on the first frame. At 1 the Die animation
                // starts and delay restarts for the second phase.
                obj.grayScale._Fade = delay / dieTime;

                if(obj.grayScale._Fade >= 1f)
                {
                    obj.grayScale._Fade = 1f;
                    obj.Ani.SetBool("Die", true);
                    die = true;
                    obj.CommanderVoiceSound("_dead");
                    delay = 0f;

                }
            }
            else if(die == true)
            {
                // One second after the grey fade completes, FadeDie(0.2) fades the sprite over 0.2
                // s and then deactivates the object.
                delay += Time.deltaTime;
                if(delay > 1f)
                {
                    obj.FadeDie(.2f);
                }
                
            }
           
        }

        public override void End(Player obj)
        {
            obj.grayScale._Fade = 0f;
            delay = 0f;
            obj.Ani.SetBool("Die", false);
            obj.MoveSpeed = obj.Data.moveSpeed * .02f;
            obj.ResetFade();
            obj.mainCamera.redBar.NotOff(false);

        }

        /// <summary>
        /// Only restarts the timer of the current phase; it does not clear the die flag.
        /// </summary>
        public void SetPlayerNeverDie()
        {
            delay = 0f;
        }

    }
    public class BeShot : State<Player>
    {
        float delay;
        public override void Start(Player obj)
        {
            // The player cannot be hit again until End turns damage checks back on.
            obj.SetDamageCheck(false);
            obj.Ani.Play("BeShot");
            obj.Ani.SetBool("BeShot", true);
            delay = 0f;
            obj.dir = Vector3.zero;

            // Range(1,6) yields 1 to 5, so the cry plays only on 5, one time in five.
            if(UnityEngine.Random.Range(1,6) > 4)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
            }
        }

        public override void Update(Player obj)
        {
            delay += Time.deltaTime;
            // The state exits once grounded, or after 3 s in any case. The inner test means delay
            // must exceed about 0.3 s: landing at 0.2 s waits until past 0.3 s.
            if(obj.jumping == 0 || delay > 3f)
            {
                if (delay + 3 > 3.3f)
                {
                    obj.Ani.SetBool("BeShot", false);
                    obj.SetState((int)CurrentState.IDLE);
                    delay = 0f;
                    obj.FCCol().isTrigger = false;
                }
            }
           
        }

        public override void End(Player obj)
        {
            obj.SetDamageCheck(true);
            obj.Ani.SetBool("BeShot", false);

        }

    }
}
