/*
 * Runs a chick boss as a state machine. Start builds one StateMachine and one Boss_Chick_Action,
 * which holds a reusable instance of every state, and Update ticks the machine while playGame is
 * set. Each state's Start loads six weights through SetRandPattenValue. When its timer runs out it
 * calls RandPattenValue, and SetState maps the returned index to the next state. Child objects
 * supply a dust effect and two EmptyAttack hitboxes that states switch on and off. Wall collisions
 * force a new random state, bullet triggers apply damage, and setOn, set at the end of Start,
 * gates both physics handlers.
 */
using UnityEngine;

public class Boss_Chick : BossBase
{
    private StateMachine<Boss_Chick> stateMachine;
    private Boss_Chick_Action action;

    private int currentState;
    /// <summary>
    /// Six selection weights in SetRandPattenValue's parameter order. SetState reads the drawn
    /// index, so slot 2 (fastMove) leads to WAITMOVE, slot 4 (raway) to RUNAWAY and slot 5 to
    /// THROWSTONE.
    /// </summary>
    int[] pattenOp;

    private GameObject dustEffect2;

    private EmptyAttack rush;
    private EmptyAttack peak;


    protected override void Awake() {
        base.Awake();

        // Children are fetched by sibling index, so the dust effect must stay at 3, the rush
        // hitbox at 4 and the peak hitbox at 5. Reordering the children breaks these lookups, and
        // GetComponent returns null if the object at that index has no EmptyAttack.
        dustEffect2 = this.transform.GetChild(3).gameObject;

        rush = this.transform.GetChild(4).GetComponent<EmptyAttack>();
        peak = this.transform.GetChild(5).GetComponent<EmptyAttack>();
    }


    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Chick>(this);
        action = new Boss_Chick_Action();
        stateMachine.SetCurrentState(Action().IDLE());

        pattenOp = new int[6];

        SetDamageCheck(true);

        // Both hitboxes get the boss's knockback and start hidden until a state enables them. The
        // rush deals Damage and the peak five times Damage, e.g. 8 becomes 40.
        rush.SetKnockBackValue(knockBackValue);
        peak.SetKnockBackValue(knockBackValue);

        rush.gameObject.SetActive(false);
        peak.gameObject.SetActive(false);

        rush.SetDamage(Damage);
        peak.SetDamage(Damage*5);

        // Looks up the target once here; states that move or shoot call FIndEnemy again to refresh
        // it.
        FIndEnemy();

        // The collision and trigger handlers ignore every contact until this flag is set.
        setOn = true;

        bulletPool.SetCreate((int)BossWeapon.Mole);
    }

    void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }

    public StateMachine<Boss_Chick> FSM() { return stateMachine; }
    public Boss_Chick_Action Action() { return action; }

    public void EffectOn()
    {
        dustEffect2.SetActive(true);
    }


    /// <summary>
    /// Maps a state number to the shared state object in Boss_Chick_Action, then passes the same
    /// number on to BossBase. Numbers 0–5 match RandPattenValue's index range, while 6 (FASTMOVE),
    /// 7 (BESHOT) and 8 (DEATH) come only from direct calls. Any other number changes no state here
    /// but still reaches base.SetState.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0:
                FSM().ChangeState(Action().IDLE());
                break;
            case 1:
                FSM().ChangeState(Action().MOVE());
                break;
            case 2:
                FSM().ChangeState(Action().WAITMOVE());
                break;
            case 3:
                FSM().ChangeState(Action().PEAK());
                break;
            case 4:
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 5:
                FSM().ChangeState(Action().THROWSTONE());
                break;
            case 6:
                FSM().ChangeState(Action().FASTMOVE());
                break;
            case 7:
                FSM().ChangeState(Action().BESHOT());
                break;
            case 8:
                FSM().ChangeState(Action().DEATH());
                break;
        }
        base.SetState(num);
    }

    /// <summary>
    /// Rolls a new state from whatever weights the current state last loaded.
    /// </summary>
    public void RandState()
    {
        SetState(RandPattenValue());
    }

    /// <summary>
    /// Overwrites all six weights at once. Omitted arguments default to 0, so FastMove's
    /// SetRandPattenValue(100) leaves idle as the only possible outcome.
    /// </summary>
    public void SetRandPattenValue(int idle = 0, int move = 0, int fastMove = 0, int peak = 0, int raway = 0, int throwStone = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = fastMove;
        pattenOp[3] = peak;
        pattenOp[4] = raway;
        pattenOp[5] = throwStone;
    }
    /// <summary>
    /// Weighted roulette. It sums the weights and draws rand from 1 to the sum; Unity's integer
    /// Random.Range excludes its upper bound, hence value + 1. It then walks the slots, subtracting
    /// each positive weight until rand fits. With Idle's 20/40/10/0/0/30 and rand 65: 65 &gt; 20
    /// leaves 45, 45 &gt; 40 leaves 5, and 5 ≤ 10 picks slot 2. Zero weights are skipped and never
    /// chosen; if every weight is 0, no slot matches and 0 (idle) is returned.
    /// </summary>
    public int RandPattenValue()
    {
        int value = 0;
        for(int i = 0; i< pattenOp.Length; i++)
        {
            value += pattenOp[i];
        }

        int rand = 0;
        int chooese = 0;

        rand = Random.Range(1, value+1);

        for (int i = 0; i < pattenOp.Length; i++)
        {
            if (pattenOp[i] > 0)
            {
                if (rand <= pattenOp[i])
                {
                    chooese = i;
                    break;
                }
                rand -= pattenOp[i];
            }
        }
        return chooese;
    }


    /// <summary>
    /// Shows or hides the rush hitbox. FastMove, Peak and ThrowStone switch it on in Start and off
    /// in End, and Death forces it off.
    /// </summary>
    public void RushAttack(bool on)
    {
        rush.gameObject.SetActive(on);
    }
    /// <summary>
    /// Enables the peak hitbox, which Start left inactive with five times the base damage.
    /// </summary>
    public void PeakAttack()
    {
        peak.gameObject.SetActive(true);
    }

    /// <summary>
    /// Touching anything tagged Wall interrupts the current state with a fresh weighted pick. For
    /// example, a Move cut short at a wall rolls its 30 idle / 70 peak weights at once.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(setOn)
        {
            if (collision.transform.CompareTag("Wall"))
            {
                RandState();
            }
        }
    }


    /// <summary>
    /// Refreshes the target before aiming with dir and myScale. A null pop from the pool means no
    /// stone is fired this time.
    /// </summary>
    public void CreateBullet()
    {
        FIndEnemy();
        Mole_Stone bullet = bulletPool.Pop_Mole_Stone();

        if (bullet == null)
            return;

        bullet.SetKnockBackValue(knockBackValue);
        bullet.SetDamage(Data.damage * 1f);
        bullet.SetPosition(this.transform.position, dir, myScale);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (setOn)
        {
            if (GetDamageCheck())
            {
                if (collision.CompareTag("Bullet"))
                {
                    AttackDamage atd = collision.GetComponent<AttackDamage>();
                    // With hitCount 0 the hit lands: a tenth of the bullet's GetDamage(true) is
                    // applied (30 deals 3) and a hit effect plays at the bullet. The bullet is
                    // deactivated unless it is on the Skilles layer. With hitCount 1 the contact
                    // deals nothing and only resets the counter, so the next contact lands.
                    if (hitCount == 0)
                    {
                        SetDamage(atd, atd.GetDamage(true) * 0.1f, collision.transform.right, collision.ClosestPoint(collision.transform.position), false);
                        BeShotEffect(collision.transform.position, 1f);

                        if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                            collision.gameObject.SetActive(false);
                    }
                    else if (hitCount == 1)
                        hitCount = 0;
                }
            }
        }
    }

}




/// <summary>
/// Holds one instance of every chick state, created once and handed out by the accessor methods.
/// Each state's fields therefore carry over between visits unless its Start resets them.
/// </summary>
public class Boss_Chick_Action
{
    private Idle idle;
    private Move move;
    private WaitFastMove waitFastMove;
    private FastMove fastMove;
    private Peak peak;
    private RunAway rAway;
    private BeShot beShot;
    private Death death;
    private ThrowStone throwStone;

    public Boss_Chick_Action()
    {
        idle = new Idle();
        move = new Move();
        waitFastMove = new WaitFastMove();
        fastMove = new FastMove();
        peak = new Peak();
        beShot = new BeShot();
        death = new Death();
        rAway = new RunAway();
        throwStone = new ThrowStone();
    }

    public Idle IDLE() { return idle; }
    public Move MOVE() { return move; }
    public WaitFastMove WAITMOVE() { return waitFastMove; }
    public FastMove FASTMOVE() { return fastMove; }
    public Peak PEAK() { return peak; }
    public RunAway RUNAWAY() { return rAway; }
    public ThrowStone THROWSTONE() { return throwStone; }
    public BeShot BESHOT() { return beShot; }
    public Death DEATH() { return death; }

    public class Idle : State<Boss_Chick>
    {
        private float delay;
        private float waitDelay;

        public override void Start(Boss_Chick obj)
        {
            // Next-state odds out of 100: idle 20, move 40, the wait-then-rush slot 10, throw
            // stone 30. Peak and run away cannot follow Idle.
            obj.SetRandPattenValue(20, 40, 10, 0, 0, 30);
            obj.Ani.SetBool("Idle", true);

            delay = 0;
            // Float Random.Range includes both ends, so the pause lasts anywhere from 2 to 4
            // seconds.
            waitDelay = Random.Range(2f, 4f);
        }

        public override void Update(Boss_Chick obj)
        {
            delay += Time.deltaTime;

            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    public class Move : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            // After walking: 30% idle, 70% peak.
            obj.SetRandPattenValue(30, 0, 0, 70, 0, 0);
            obj.Ani.SetBool("Move", true);

            delay = 0;
            obj.FIndEnemy();
            // SetMoveSpeed takes ints, so a fractional Speed[0] such as 3.7 is truncated to 3.
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
        }

        public override void Update(Boss_Chick obj)
        {
            obj.Movement();

            delay += Time.deltaTime ;

            // Walks for just over 2 seconds unless a wall contact rerolls earlier.
            if (delay > 2f)
            {
                obj.SetState(obj.RandPattenValue());
            }

        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("Move", false);
        }
    }
    public class WaitFastMove : State<Boss_Chick>
    {
        private float delay;
        private float delay2;
        private bool effectOn;
        public override void Start(Boss_Chick obj)
        {
            obj.Ani.SetBool("FastMove", true);
            delay = 0;
            effectOn = false;
            obj.FIndEnemy();
        }

        /// <summary>
        /// Wind-up before the rush. Dust spawns each time more than 0.05 s has gathered, and after
        /// 1.5 s the dust child effect switches on once; effectOn stops repeated calls. After 3.5 s
        /// the state goes straight to FastMove without a weighted roll, so the previous state's
        /// weights are not used here.
        /// </summary>
        public override void Update(Boss_Chick obj)
        {
            delay2 += Time.deltaTime;
            if (delay2 > 0.05f)
            {

                obj.CreateDust(1);
                delay2 = 0;
            }
            delay += Time.deltaTime;

            if (delay > 1.5f)
            {
                if (!effectOn)
                {
                    obj.EffectOn();
                    effectOn = true;
                }
                
                if (delay > 3.5f)
                    obj.SetState((int)ChickState.FastMove);
            }
        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("FastMove", false);
        }
    }

    public class FastMove : State<Boss_Chick>
    {
        private float delay;
        private float delay2;
        AudioSource audioSource;
        private float soundTime;
        private float time;
        public override void Start(Boss_Chick obj)
        {
            delay2 = 0;
            // Only the idle weight is set, so the rush always ends in Idle.
            obj.SetRandPattenValue(100);
            obj.Ani.SetBool("Go", true);

            delay = 0;
            // Rush speed comes from Speed[1], truncated to an int like the other speeds.
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            obj.RushAttack(true);

            // The rush sound is created at and attached to the boss, and its clip length sets when
            // the next one is created.
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ChickRush", obj.transform.position, obj.transform);
            soundTime = audioSource.clip.length;
            time = 0;
        }

        public override void Update(Boss_Chick obj)
        {
            time += Time.deltaTime;
            // Re-creates the sound each time a clip's length has passed. A 0.8 s clip restarts
            // around 0.8 s and 1.6 s before the 2 s rush ends, and only the latest source is kept
            // for End to stop.
            if(time > soundTime)
            {
                audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ChickRush", obj.transform.position, obj.transform);
                time = 0;
            }

            delay2 += Time.deltaTime;
            if (delay2 > 0.05f)
            {

                obj.CreateDust(1);
                delay2 = 0;
            }

                obj.Movement();

            delay += Time.deltaTime;

            if (delay > 2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Chick obj)
        {
            // Stops the most recent rush sound so it does not play on after the rush.
            if (audioSource != null)
            {
                audioSource.Stop();
            }

            obj.Ani.SetBool("Go", false);
            obj.RushAttack(false);
        }
    }

    public class Peak : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            // Peck odds: 40 idle, 40 move, 20 wait-then-rush.
            obj.SetRandPattenValue(40, 40, 20, 0, 0, 0);
            obj.Ani.SetBool("Peak", true);

            delay = 0;
            obj.FIndEnemy();
            // The peck state uses the rush hitbox, which End switches off again.
            obj.RushAttack(true);

            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_ChickPeek", obj.transform);
        }

        public override void Update(Boss_Chick obj)
        {
            delay += Time.deltaTime;
            // The peck lasts just over 0.9 s.
            if(delay > 0.9)
            {
                obj.SetState(obj.RandPattenValue());
            }

        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("Peak", false);
            obj.RushAttack(false);
        }
    }

    public class RunAway : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            obj.Ani.SetBool("RunAway", true);
            // Afterwards: 30 move, 40 wait-then-rush, 30 throw stone.
            obj.SetRandPattenValue(0, 30, 40, 0, 0, 30);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            // Heads opposite the boss's facing. Random.Range(1, 101) yields 1–100, so values
            // 81–100 reverse it again: a 20% chance of running forward.
            obj.dir = obj.transform.right * -1;

            if (Random.Range(1, 101) > 80)
                obj.dir *= -1;

            obj.SetDir();
            delay = 0;
        }

        public override void Update(Boss_Chick obj)
        {
            
            obj.Movement();
            delay += Time.deltaTime;
            
            if(delay > 1)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("RunAway", false);
            // Restores the damage check and weakness flag, as BeShot's End also does.
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }

    public class ThrowStone : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            // Only idle is weighted, so a throw always returns to Idle after 0.9 s.
            obj.SetRandPattenValue(100, 0, 0, 0, 0, 0);
            obj.Ani.SetBool("Throw", true);

            delay = 0;
            // The rush hitbox is live during the throw and switched off in End.
            obj.RushAttack(true);

            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_ChickPeek", obj.transform);
        }

        public override void Update(Boss_Chick obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.9)
            {
                obj.SetState(obj.RandPattenValue());
            }

        }

        public override void End(Boss_Chick obj)
        {
            obj.Ani.SetBool("Throw", false);
            obj.RushAttack(false);
        }
    }

    public class BeShot : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            // After the 0.2 s hit reaction: 80 run away, 20 throw stone.
            obj.SetRandPattenValue(0, 0, 0,0, 80, 20);
            
            delay = 0;
            // The damage check and weakness are off for the reaction and turned back on in End.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }

        public override void Update(Boss_Chick obj)
        {
            delay += Time.deltaTime;

            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Chick obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }

    public class Death : State<Boss_Chick>
    {
        private float delay;

        public override void Start(Boss_Chick obj)
        {
            delay = 0;
            obj.WeekNess(false);


            // If GetActiveOn() is false, the component is disabled, which stops Unity calling
            // Update, so the state machine is no longer ticked.
            if (!obj.GetActiveOn())
                obj.enabled = false;

            obj.SetDamageCheck(false);
            obj.SetDie(false);
            // The collider from BCol() is off while dying and re-enabled in End.
            obj.BCol().enabled = false;

            obj.RushAttack(false);
        }

        public override void Update(Boss_Chick obj)
        {

            delay += Time.deltaTime;

            // After 2 s, an active boss calls FadeDie(1f) every frame. Once GetFadeOn() is true
            // the state switches to Idle, and End undoes the flags Start changed.
            if (delay > 2)
            {
                if (obj.GetActiveOn())
                    obj.FadeDie(1f);

                if (obj.GetFadeOn())
                    obj.SetState((int)ChickState.Idle);
            }

        }

        public override void End(Boss_Chick obj)
        {
            // Resets the timer and restores weakness, the die flag and the collider that Start
            // turned off.
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }
}
