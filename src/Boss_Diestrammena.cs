/*
 * Runs a jumping boss through a state machine. Start creates the machine and one shared instance
 * of each state, and Update ticks it while playGame is set. SetState switches state and records
 * the matching DiestrammenaState so the collision code can tell which behaviour is running. Each
 * state loads five weights and later rolls the next state from them with RandPattenValue. Jump
 * states launch with Jump, and OnCollisionEnter2D detects the landing, calls Landing and zeroes
 * jumping, which is what lets a jump state finish. Walls reroll the state except mid-jump, and
 * bullet triggers apply damage.
 */
using UnityEngine;

public class Boss_Diestrammena : BossBase
{
    private StateMachine<Boss_Diestrammena> stateMachine;
    private Boss_Diestrammena_Action action;

    private int currentState;
    /// <summary>
    /// Five weights in SetRandPattenValue order (idle, low jump, high jump, spasticity, run away).
    /// This matches SetState's numbers 0–4 one to one.
    /// </summary>
    int[] pattenOp;

    private EmptyAttack jump;
    /// <summary>
    /// Mirror of the active state, kept by SetState. OnCollisionEnter2D reads it to ignore walls
    /// during LowJump and HighJump.
    /// </summary>
    private DiestrammenaState diestrammenaState;

    protected override void Awake()
    {
        base.Awake();

        // The jump hitbox must stay the child at index 3; another object there gives a null or
        // wrong EmptyAttack.
        jump = this.transform.GetChild(3).GetComponent<EmptyAttack>();
    }

    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Diestrammena>(this);
        action = new Boss_Diestrammena_Action();
        stateMachine.SetCurrentState(Action().IDLE());

        pattenOp = new int[5];

        // The jump hitbox starts hidden with the boss's knockback and Damage. LowJump and HighJump
        // switch it on, and Death forces it off.
        jump.gameObject.SetActive(false);
        jump.SetKnockBackValue(knockBackValue);
        jump.SetDamage(Damage);
        SetDamageCheck(true);
        FIndEnemy();

        // The collision and trigger handlers ignore contacts until this flag is set.
        setOn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }

    public StateMachine<Boss_Diestrammena> FSM() { return stateMachine; }
    public Boss_Diestrammena_Action Action() { return action; }



    /// <summary>
    /// Numbers 0–4 can come from RandPattenValue; 5 (BeShot) and 6 (Death) come only from direct
    /// calls. Any other number leaves both the machine and diestrammenaState unchanged here but is
    /// still passed to BossBase.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            case 0:
                diestrammenaState = DiestrammenaState.Idle;
                FSM().ChangeState(Action().IDLE());
                break;
            case 1:
                diestrammenaState = DiestrammenaState.LowJump;
                FSM().ChangeState(Action().LOWJUMP());
                break;
            case 2:
                diestrammenaState = DiestrammenaState.HighJump;
                FSM().ChangeState(Action().HIGHJUMP());
                break;
            case 3:
                diestrammenaState = DiestrammenaState.Spasticity;
                FSM().ChangeState(Action().SPASTICITY());
                break;
            case 4:
                diestrammenaState = DiestrammenaState.RunAway;
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 5:
                diestrammenaState = DiestrammenaState.BeShot;
                FSM().ChangeState(Action().BESHOT());
                break;
            case 6:
                diestrammenaState = DiestrammenaState.Death;
                FSM().ChangeState(Action().DEATH());
                break;
        }
        base.SetState(num);
    }

    /// <summary>
    /// Rolls from whatever weights the current state loaded. For example, a wall hit during
    /// Spasticity uses 20 idle / 40 low / 40 high.
    /// </summary>
    public void RandState()
    {
        SetState(RandPattenValue());
    }

    /// <summary>
    /// Replaces all five weights. Omitted arguments are 0, and a slot with weight 0 can never be
    /// drawn.
    /// </summary>
    public void SetRandPattenValue(int idle = 0, int lowJump = 0, int highJump = 0, int spasticity = 0, int raway = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = lowJump;
        pattenOp[2] = highJump;
        pattenOp[3] = spasticity;
        pattenOp[4] = raway;
    }
    /// <summary>
    /// Weighted pick over the five slots. rand is drawn from 1 to the weight sum; the integer
    /// Random.Range upper bound is exclusive, hence value + 1. Each positive weight is then
    /// subtracted until rand fits inside one. With Idle's 0/50/50/0/0 and rand 73: slot 0 is
    /// skipped, 73 &gt; 50 leaves 23, and 23 ≤ 50 returns 2, HighJump. When all weights are 0
    /// nothing matches and 0, Idle, is returned.
    /// </summary>
    public int RandPattenValue()
    {
        int value = 0;
        for (int i = 0; i < pattenOp.Length; i++)
        {
            value += pattenOp[i];
        }

        int rand = 0;
        int chooese = 0;

        rand = Random.Range(1, value + 1);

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
    /// Shows or hides the jump hitbox. LowJump and HighJump turn it on in Start and off in End.
    /// </summary>
    public void JumpAttack(bool on)
    {
        jump.gameObject.SetActive(on);
    }


    /// <summary>
    /// Ground-like contact is anything tagged Ground or Attribute, or on the Ground or OBJ layer.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                // A landing counts only while airborne. Resetting jumping to 0 here is what the
                // jump states wait for, together with zero vertical velocity, before they end.
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                }
            }
            if (collision.transform.CompareTag("Wall"))
            {
                // Walls reroll the state only outside the two jump states and while LifeCheck()
                // passes. RunAway also jumps but is not excluded, so a wall during its hop bounces
                // the boss if it is still airborne and then picks a new state.
                if (diestrammenaState != DiestrammenaState.HighJump && diestrammenaState != DiestrammenaState.LowJump && LifeCheck())
                {
                    if (jumping != 0)
                        Bounce(collision);
                    RandState();
                }
            }
        }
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
                    // With hitCount 0: deal a tenth of the bullet's GetDamage(true) (30 becomes
                    // 3), show the hit effect, and deactivate the bullet unless it is on the
                    // Skilles layer. With hitCount 1: no damage, just reset the counter so the
                    // next contact lands.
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
/// One shared instance per state, created once. Fields persist between visits, so each state's
/// Start resets the counters and jump phase it uses.
/// </summary>
public class Boss_Diestrammena_Action
{
    private Idle idle;
    private HighJump highJump;
    private LowJump lowJump;
    private RunAway rAway;
    private BeShot beShot;
    private Death death;
    private Spasticity spasticity;

    public Boss_Diestrammena_Action()
    {
        idle = new Idle();
        highJump = new HighJump();
        lowJump = new LowJump();
        rAway = new RunAway();
        beShot = new BeShot();
        death = new Death();
        spasticity = new Spasticity();
    }

    public Idle IDLE() { return idle; }
    public HighJump HIGHJUMP() { return highJump; }
    public LowJump LOWJUMP() { return lowJump; }
    public Spasticity SPASTICITY() { return spasticity; }
    public RunAway RUNAWAY() { return rAway; }
    public BeShot BESHOT() { return beShot; }
    public Death DEATH() { return death; }

    public class Idle : State<Boss_Diestrammena>
    {
        private float delay;
        private float waitDelay;

        public override void Start(Boss_Diestrammena obj)
        {
            // Idle never rolls idle again. After a random 0.5–2 s pause it makes a 50/50 choice
            // between the low and the high jump.
            obj.SetRandPattenValue(0, 50, 50, 0, 0);
            obj.Ani.SetBool("Idle", true);

            delay = 0;
            waitDelay = Random.Range(0.5f, 2f);
        }

        public override void Update(Boss_Diestrammena obj)
        {
            delay += Time.deltaTime;

            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }


    public class Spasticity : State<Boss_Diestrammena>
    {
        private float delay;

        public override void Start(Boss_Diestrammena obj)
        {
            // A 0.5 s twitch, then 20 idle, 40 low jump, 40 high jump.
            obj.SetRandPattenValue(20, 40, 40, 0, 0);
            obj.Ani.SetBool("Spasticity", true);
            delay = 0;
        }

        public override void Update(Boss_Diestrammena obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.5f)
            {
                obj.SetState(obj.RandPattenValue());
            }

        }

        public override void End(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("Spasticity", false);
        }
    }



    public class LowJump : State<Boss_Diestrammena>
    {
        private int on;
        private float delay;
        private float delay2;

        public override void Start(Boss_Diestrammena obj)
        {
            delay2 = 0;
            // Every landing leads to Spasticity, the only weighted slot.
            obj.SetRandPattenValue(0, 0, 0, 100, 0);
            obj.Ani.SetBool("Wait", true);
            obj.FIndEnemy();

            // Random.Range(1, 101) gives 1–100, so values 81–100, a 20% chance, reverse the
            // direction before jumping.
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }

            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            on = -1;
            delay = 0;

            obj.JumpAttack(true);
        }

        /// <summary>
        /// Phases are tracked in on. At -1, a 1 s crouch spawns dust every 0.05 s. At 0, once
        /// jumping is 0, it plays the sound and jumps with JumpPower[0]. At 1, it waits for
        /// vertical velocity to reach 0 or below, the top of the arc, to set JumpDown. At 2, once
        /// jumping is 0 and vertical velocity is exactly 0, it plays JumpEnd and rolls the next
        /// state.
        /// </summary>
        public override void Update(Boss_Diestrammena obj)
        {
            if (on == -1)
            {
                delay2 += Time.deltaTime;
                if (delay2 > 0.05f)
                {

                    obj.CreateDust(1);
                    delay2 = 0;
                }

                delay += Time.deltaTime;
                if (delay > 1)
                {
                    obj.Ani.SetBool("Wait", false);
                    obj.Ani.SetBool("LowJump", true);
                    on = 0;
                }

            }
            else
            {
                if (on != -1)
                {

                    // Movement is only called in the air, not during the crouch or after landing.
                    if (obj.jumping > 0)
                    {
                        obj.Movement();
                    }

                    if (obj.jumping == 0 && on == 0)
                    {
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DiestrammenaJump", obj.transform);
                        obj.Jump(obj.JumpPower[0]);
                        on = 1;
                        // The early returns allow at most one phase change per frame, so velocity
                        // is checked no earlier than the frame after Jump.
                        return;
                    }

                    if (obj.Rigid2D.velocity.y <= 0 && on == 1)
                    {
                        obj.Ani.SetBool("JumpDown", true);
                        on = 2;
                        return;
                    }

                    if (on == 2 && (obj.jumping == 0 && obj.Rigid2D.velocity.y == 0))
                    {
                        obj.Ani.SetBool("End", true);
                        obj.Ani.Play("JumpEnd");
                        obj.SetState(obj.RandPattenValue());
                    }


                }
            }
        }

        public override void End(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("Wait", false);
            obj.Ani.SetBool("LowJump", false);
            obj.JumpAttack(false);
            obj.Ani.SetBool("End", false);
            obj.Ani.SetBool("JumpDown", false);
        }
    }
    public class HighJump : State<Boss_Diestrammena>
    {
        private int on;
        private float delay;
        private float delay2;

        public override void Start(Boss_Diestrammena obj)
        {
            delay2 = 0;
            obj.SetRandPattenValue(0, 0, 0, 100, 0);
            obj.Ani.SetBool("Wait", true);
            obj.FIndEnemy();

            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }

            // Uses the second speed and jump power, and a crouch of only 0.2 s instead of
            // LowJump's 1 s.
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            on = -1;
            delay = 0;
            obj.JumpAttack(true);
        }

        public override void Update(Boss_Diestrammena obj)
        {
            if (on == -1)
            {
                delay2 += Time.deltaTime;
                if (delay2 > 0.05f)
                {

                    obj.CreateDust(1);
                    delay2 = 0;
                }

                delay += Time.deltaTime;
                if (delay > 0.2f)
                {
                    obj.Ani.SetBool("Wait", false);
                    obj.Ani.SetBool("HighJump", true);
                    on = 0;
                }

            }
            else
            {
                if (on != -1)
                {

                    if (obj.jumping > 0)
                    {
                        // Once falling, FCol() is enabled if still disabled; nothing in this state
                        // disables it again.
                        if(obj.Rigid2D.velocity.y < 0)
                        {
                            if(!obj.FCol().enabled)
                                obj.FCol().enabled = true;
                        }
                            obj.Movement();
                    }

                    // Unlike LowJump, there are no early returns, so one frame can launch the jump
                    // and also run the velocity checks below in the same pass.
                    if (obj.jumping == 0 && on == 0)
                    {
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DiestrammenaJump", obj.transform);
                        obj.Jump(obj.JumpPower[1]);
                        on = 1;
                    }

                    if (obj.Rigid2D.velocity.y <= 0 && on == 1)
                    {
                        obj.Ani.SetBool("JumpDown", true);
                        on = 2;
                    }

                    if (on == 2 && (obj.jumping == 0 && obj.Rigid2D.velocity.y == 0))
                    {
                        obj.Ani.SetBool("End", true);
                        obj.Ani.Play("JumpEnd");
                        obj.SetState(obj.RandPattenValue());
                    }
                }
            }
        }

        public override void End(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("Wait", false);
            obj.Ani.SetBool("HighJump", false);
            obj.JumpAttack(false);
            obj.Ani.SetBool("End", false);
            obj.Ani.SetBool("JumpDown", false);
        }
    }

    public class RunAway : State<Boss_Diestrammena>
    {
        private int on;
        private float delay;

        public override void Start(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("RunAway", true);
            // After the escape hop: 10 idle, 50 low jump, 40 high jump.
            obj.SetRandPattenValue(10, 50, 40, 0, 0);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            // Flees opposite the boss's facing, with a 20% chance (81–100 out of 1–100) of turning
            // back.
            obj.dir = obj.transform.right * -1;

            if (Random.Range(1, 101) > 80)
                obj.dir *= -1;

            obj.SetDir();

            on = -1;
            delay = 0;
        }

        public override void Update(Boss_Diestrammena obj)
        {

            // Waits 1 s without dust, then hops like LowJump but with JumpPower[2] and Speed[2],
            // reusing the LowJump animation flag.
            if (on == -1)
            {
                delay += Time.deltaTime;

                if (delay > 1)
                {
                    obj.Ani.SetBool("Wait", false);
                    obj.Ani.SetBool("LowJump", true);
                    on = 0;
                }

            }
            else
            {
                if (on != -1)
                {

                    if (obj.jumping > 0)
                    {
                        obj.Movement();
                    }

                    if (obj.jumping == 0 && on == 0)
                    {
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DiestrammenaJump", obj.transform);
                        obj.Jump(obj.JumpPower[2]);
                        on = 1;
                        return;
                    }

                    if (obj.Rigid2D.velocity.y <= 0 && on == 1)
                    {
                        obj.Ani.SetBool("JumpDown", true);
                        on = 2;
                        return;
                    }

                    if (on == 2 && (obj.jumping == 0 && obj.Rigid2D.velocity.y == 0))
                    {
                        obj.Ani.SetBool("End", true);
                        obj.Ani.Play("JumpEnd");
                        obj.SetState(obj.RandPattenValue());

                    }
                }
            }
        }

        /// <summary>
        /// Clears every animation flag the hop set, including the borrowed LowJump one.
        /// </summary>
        public override void End(Boss_Diestrammena obj)
        {
            obj.Ani.SetBool("RunAway", false);
            obj.Ani.SetBool("Wait", false);
            obj.Ani.SetBool("LowJump", false);
            obj.Ani.SetBool("End", false);
            obj.Ani.SetBool("JumpDown", false);
        }
    }
    public class BeShot : State<Boss_Diestrammena>
    {
        private float delay;

        public override void Start(Boss_Diestrammena obj)
        {
            // Run away is the only weighted slot, so every hit reaction ends in RunAway after 0.2
            // s.
            obj.SetRandPattenValue(0, 0, 0, 0, 100);

            delay = 0;
            // The damage check and weakness are off for the reaction and restored in End.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }

        public override void Update(Boss_Diestrammena obj)
        {
            delay += Time.deltaTime;

            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Diestrammena obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }

    public class Death : State<Boss_Diestrammena>
    {
        private float delay;

        public override void Start(Boss_Diestrammena obj)
        {
            delay = 0;
            obj.WeekNess(false);


            // With GetActiveOn() false the component is disabled, so Unity stops calling Update
            // and the machine stops ticking.
            if (!obj.GetActiveOn())
                obj.enabled = false;

            obj.SetDamageCheck(false);
            obj.SetDie(false);
            // The collider from BCol() is off while dying; End turns it back on along with
            // weakness and the die flag.
            obj.BCol().enabled = false;

            obj.JumpAttack(false);
        }

        public override void Update(Boss_Diestrammena obj)
        {
            delay += Time.deltaTime;

            // After 2 s, an active boss calls FadeDie(1f) every frame until GetFadeOn() is true.
            // Then the state switches to Idle, and End restores what Start turned off.
            if (delay > 2)
            {
                if (obj.GetActiveOn())
                    obj.FadeDie(1f);

                if (obj.GetFadeOn())
                    obj.SetState((int)DiestrammenaState.Idle);
            }
        }

        public override void End(Boss_Diestrammena obj)
        {
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }
}
