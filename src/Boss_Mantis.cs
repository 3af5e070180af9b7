/*
 * Drives the Mantis boss with the same state-machine pattern as the Husky: Start builds a
 * StateMachine and one reusable set of states, and Update advances the current state while
 * playGame is set. SetState maps the numbers 0–7 to states. Here each state passes its weights
 * straight to RandPattenValue at the moment of choosing, so the six-slot pattenOp is overwritten
 * on every roll. Attack states fire pooled knives through CreateKnife while a child EmptyAttack
 * serves as the contact hitbox. Collision callbacks end jumps, bounce and re-roll on walls, and
 * apply a tenth of bullet damage.
 */
using UnityEngine;

public class Boss_Mantis : BossBase
{
    private StateMachine<Boss_Mantis> stateMachine;
    private Boss_Mantis_Action action;
    int currentState;
    /// <summary>
    /// Six weights in SetState order: idle, move, jump, attack 1, attack 2, run away. BeShot and
    /// Death are never picked at random.
    /// </summary>
    int[] pattenOp;

    EmptyAttack bodyAttack;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();
        stateMachine = new StateMachine<Boss_Mantis>(this);
        action = new Boss_Mantis_Action();
        stateMachine.SetCurrentState(Action().IDLE());

        pattenOp = new int[6];

        SetDamageCheck(true);
        bulletPool.SetCreate((int)BossWeapon.Mantis);
        FIndEnemy();
        // The hitbox is the child at index 4 and is fetched here, after base.Start. BodyAttack
        // therefore depends on Start having run.
        bodyAttack = transform.GetChild(4).GetComponent<EmptyAttack>();
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(Damage);
        setOn = true;
        // The hitbox is configured first, then deactivated until an attack state enables it.
        bodyAttack.gameObject.SetActive(false);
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
    public StateMachine<Boss_Mantis> FSM()
    {
        return stateMachine;
    }
    public Boss_Mantis_Action Action()
    {
        return action;
    }
    /// <summary>
    /// A number outside 0–7 leaves the state unchanged but is still passed to base.SetState.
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
                FSM().ChangeState(Action().JUMP());
                break;
            case 3:
                FSM().ChangeState(Action().ATTACKFIRST());
                break;
            case 4:
                FSM().ChangeState(Action().ATTACKSECOND());
                break;
            case 5:
                FSM().ChangeState(Action().RUNAWAY());
                break;

            case 6:
                FSM().ChangeState(Action().BESHOT());
                break;
            case 7:
                FSM().ChangeState(Action().DEATH());
                break;
        }
        base.SetState(num);

    }
    /// <summary>
    /// Overwrites all six weights with the arguments, then draws Rand in 1..total and walks the
    /// positive slots, subtracting until Rand fits. With (10,25,15,25,25) and Rand 60, slots 0–2
    /// leave 10, and slot 3 takes it, giving Attack_A. Omitted weights are 0. If all weights are
    /// zero, nothing matches and 0 is returned.
    /// </summary>
    public int RandPattenValue(int idle = 0, int move = 0, int jump = 0, int attack1 = 0, int attack2 = 0, int raway = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = jump;
        pattenOp[3] = attack1;
        pattenOp[4] = attack2;
        pattenOp[5] = raway;
        int total = 0;
        int Rand;
        int num;
        for (int i = 0; i < pattenOp.Length; i++)
        {
            total += pattenOp[i];
        }
        Rand = 0;
        num = 0;
        Rand = Random.Range(1, total + 1);
        for (int i = 0; i < pattenOp.Length; i++)
        {
            // Zero-weight slots are skipped without touching Rand.
            if (pattenOp[i] > 0)
            {
                if (Rand <= pattenOp[i])
                {
                    num = i;
                    break;
                }
                else
                {
                    Rand -= pattenOp[i];
                }
            }
        }
        return num;
    }
    /// <summary>
    /// Calls RandPattenValue with every weight at zero, so it always returns 0 and a wall hit
    /// switches the boss to Idle.
    /// </summary>
    public void RandState()
    {
        SetState(RandPattenValue());
    }
    /// <summary>
    /// Pops a knife from the pool and copies damage and knockback into it. It is launched from the
    /// boss position with the boss rotation, the boss scale and the given speed and angle. Does
    /// nothing if the pool returns null.
    /// </summary>
    public void CreateKnife(float speed, float angle)
    {
        Mantis_Knife knife = bulletPool.Pop_Knife();
        if (knife == null) return;
        knife.SetKnockBackValue(knockBackValue);
        knife.SetDamage(Damage);
        knife.SetPosition(transform.position, transform.eulerAngles, myScale, speed, angle);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            // A ground tag or layer ends a jump. Clearing jumping here is the landing signal that
            // Jump and RunAway wait for.
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                }
            }
            // On a wall, an airborne boss bounces, and the state is re-rolled, which here always
            // lands on Idle.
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
        if (setOn)
        {
            if (GetDamageCheck() && collision.CompareTag("Bullet"))
            {
                AttackDamage attackDamage = collision.GetComponent<AttackDamage>();
                // A hitCount of 1 skips this bullet and resets the counter, so at most one bullet
                // is skipped per reset.
                if(hitCount == 0)
                {
                    // A tenth of the bullet's damage is applied, along the bullet's right vector,
                    // at the closest collider point.
                    SetDamage(attackDamage, attackDamage.GetDamage() * 0.1f, 
                        collision.transform.right, 
                        collision.ClosestPoint(collision.transform.position));
                    BeShotEffect(collision.transform.position);
                    if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                    {
                        collision.gameObject.SetActive(false);
                    }
                }
                else if(hitCount == 1)
                {
                    hitCount = 0;
                }
              
            }
        }
    }
}
/// <summary>
/// Holds one reused instance of each Mantis state. Fields persist between visits and are reset in
/// each Start.
/// </summary>
public class Boss_Mantis_Action
{
    Idle idle;
    Move move;
    Jump jump;
    Attack_A attack1;
    Attack_B attack2;
    BeShot beShot;
    Death death;
    RunAway rAway;
    public Boss_Mantis_Action()
    {
        idle = new Idle();
        move = new Move();
        jump = new Jump();
        attack1 = new Attack_A();
        attack2 = new Attack_B();
        beShot = new BeShot();
        death = new Death();
        rAway = new RunAway();
    }
    public Idle IDLE()
    {
        return idle;
    }
    public Move MOVE()
    {
        return move;
    }
    public Jump JUMP()
    {
        return jump;
    }
    public Attack_A ATTACKFIRST()
    {
        return attack1;
    }
    public Attack_B ATTACKSECOND()
    {
        return attack2;
    }
    public BeShot BESHOT()
    {
        return beShot;
    }
    public RunAway RUNAWAY()
    {
        return rAway;
    }
    public Death DEATH()
    {
        return death;
    }
    public class Idle : State<Boss_Mantis>
    {
        float delay;
        float waitDelay;
        public override void Start(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Idle", true);
            delay = 0;
            // Waits a random 1–2 seconds, then rolls idle, move and jump at 10 each and the two
            // attacks at 35 each.
            waitDelay = Random.Range(1f, 2f);
        }
        public override void Update(Boss_Mantis obj)
        {
            delay += Time.deltaTime;
            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue(10, 10, 10, 35, 35));
            }
        }
        public override void End(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    public class Move : State<Boss_Mantis>
    {
        float delay;
        public override void Start(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Move", true);
            delay = 0;
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            // Random.Range(0, 2) on ints yields 0 or 1 with equal odds.
            obj.SetDirection(Random.Range(0, 2));
        }
        public override void Update(Boss_Mantis obj)
        {
            obj.Movement();
            delay += Time.deltaTime;
            if (delay > 2)
            {
                // After 2 seconds, Move, Attack_A and Attack_B are equally likely at 25 each.
                obj.SetState(obj.RandPattenValue(10, 25, 15, 25, 25));
            }
        }
        public override void End(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Move", false);
        }
    }
    public class Jump : State<Boss_Mantis>
    {
        /// <summary>
        /// Stays 0 until the jump is launched, then 1, so landing is only checked after take-off.
        /// </summary>
        int on;
        public override void Start(Boss_Mantis obj)
        {
            obj.FIndEnemy();
            obj.Ani.SetBool("Jump", true);
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            on = 0;
        }
        public override void Update(Boss_Mantis obj)
        {
            if (obj.jumping > 0)
            {
                // While falling, FCol is switched back on if it is off.
                if (obj.Rigid2D.velocity.y < 0 && !obj.FCol().enabled)
                {
                    obj.FCol().enabled = true; ;
                }
                obj.Movement();
            }
            // The jump launches from the ground with JumpPower[0]. Landing requires jumping reset
            // by the collision handler and vertical velocity exactly zero.
            if (obj.jumping == 0 && on == 0)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DiestrammenaJump", obj.transform);
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if(on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                // Jump cannot follow itself, since its weight is 0.
                obj.SetState(obj.RandPattenValue(20, 30, 0, 25, 25));
            }
        }
        public override void End(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Jump", false);
            obj.Ani.SetBool("End", false);
        }
    }
    public class Attack_A : State<Boss_Mantis>
    {
        float delay;
        bool attackOn;
        float angleBullet;
        public override void Start(Boss_Mantis obj)
        {
            obj.Ani.SetBool("Attack1", true);
            obj.FIndEnemy();
            delay = 0;
            attackOn = true;
            obj.BodyAttack(true);
        }
        public override void Update(Boss_Mantis obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.1f)
            {
                // attackOn fires the knife exactly once, on the first frame after 0.1 seconds.
                if (attackOn)
                {
                    // Aims at charObj: atan of dy/dx in degrees falls in -90..90, so an offset of
                    // (4, 4) gives 45. With a y rotation of 180 the sign is flipped.
                    angleBullet = Mathf.Atan((obj.charObj.position - obj.transform.position).y
                        / (obj.charObj.position - obj.transform.position).x) * Mathf.Rad2Deg;
                    if(obj.transform.eulerAngles.y == 180)
                    {
                        angleBullet *= -1;
                    }
                    obj.CreateKnife(150, angleBullet);
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_MantisAttack", obj.transform);
                    attackOn = false;
                }
                if (delay > 0.5f)
                {
                    // After 0.5 seconds only Idle can follow.
                    obj.SetState(obj.RandPattenValue(100, 0, 0, 0, 0));
                }
            }

        }
        public override void End(Boss_Mantis obj)
        {
            obj.BodyAttack(false);
            obj.Ani.SetBool("Attack1", false);
        }
    }
    public class Attack_B : State<Boss_Mantis>
    {
        float delay;
        float angle;
        bool attackOn;
        public override void Start(Boss_Mantis obj)
        {
            // Reuses the Attack1 animation flag.
            obj.Ani.SetBool("Attack1", true);
            obj.FIndEnemy();
            delay = 0;
            // Starts at -20 because the loop adds 20 before each throw, giving knives at 0, 20 and
            // 40 degrees, all at speed 90.
            angle = -20;
            attackOn = true;
            obj.BodyAttack(true);
        }
        public override void Update(Boss_Mantis obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.1f)
            {
                if (attackOn)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        angle += 20;
                        obj.CreateKnife(90f, angle);
                    }
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_MantisAttack", obj.transform);
                    attackOn = false;
                }
                if (delay > 0.5f)
                {
                    obj.SetState(obj.RandPattenValue(100, 0, 0, 0, 0));
                }
            }

        }
        public override void End(Boss_Mantis obj)
        {
            obj.BodyAttack(false);
            obj.Ani.SetBool("Attack1", false);
            angle = 0;
        }
    }
    public class RunAway : State<Boss_Mantis>
    {
        int on;
        public override void Start(Boss_Mantis obj)
        {
            obj.Ani.SetBool("RunAway", true);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            // Starts opposite the transform's right, with a 20% chance (81–100 of 1..100) to turn
            // back.
            obj.dir = obj.transform.right * -1;
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
            }
            obj.SetDir();
            on = 0;
        }
        public override void Update(Boss_Mantis obj)
        {
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0 && !obj.FCol().enabled)
                {
                    obj.FCol().enabled = true; ;
                }
                obj.Movement();
            }
            if (obj.jumping == 0 && on == 0)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DiestrammenaJump", obj.transform);
                // Run-away jumps use JumpPower[1], not Jump's JumpPower[0].
                obj.Jump(obj.JumpPower[1]);
                on = 1;
            }
            else if (on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                // After landing, the attacks dominate at 40 each, with Idle and Move at 10 each;
                // Jump and RunAway are excluded.
                obj.SetState(obj.RandPattenValue(10, 10, 0, 40, 40, 0));
            }
        }
        public override void End(Boss_Mantis obj)
        {
            obj.Ani.SetBool("RunAway", false);
        }
    }
    public class BeShot : State<Boss_Mantis>
    {
        float delay;
        public override void Start(Boss_Mantis obj)
        {
            delay = 0;
            // Damage checks and WeekNess are off for 0.2 seconds and restored in End. The next
            // state is always RunAway.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }
        public override void Update(Boss_Mantis obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue(0, 0, 0, 0, 0, 100));
            }
        }
        public override void End(Boss_Mantis obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    public class Death : State<Boss_Mantis>
    {
        float delay;
        public override void Start(Boss_Mantis obj)
        {
            delay = 0;
            obj.WeekNess(false);
            // When GetActiveOn is false the component is disabled, which stops Update and this
            // state's timer.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }

            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.SetDamageCheck(false);
        }
        public override void Update(Boss_Mantis obj)
        {
            delay += Time.deltaTime;
            if (delay > 2)
            {
               
                // An active boss calls FadeDie every frame after 2 seconds until GetFadeOn is
                // true, then goes back to Idle.
                if (obj.GetActiveOn())
                {
                    obj.FadeDie();
                }
                if (obj.GetFadeOn())
                {
                    obj.SetState((int)MantisState.Idle);
                }
                
            }
        }
        public override void End(Boss_Mantis obj)
        {
            // Reverses the flags set in Start so the boss can be hit and collide again.
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }

}
