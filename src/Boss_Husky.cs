/*
 * Drives the Husky boss through a finite-state machine. Start builds a StateMachine and one
 * Boss_Husky_Action, which holds a single reusable instance of each state, and Update advances the
 * current state while playGame is set. Each state's Start writes the weights for the next random
 * choice into pattenOp through SetRandPattenValue. Its Update later calls RandPattenValue and
 * passes the result to SetState, which maps numbers 0–7 to states. Collision callbacks end jumps
 * on ground contact, bounce and re-roll on walls, and apply a tenth of each bullet's damage.
 */
using UnityEngine;

public class Boss_Husky : BossBase
{
    private StateMachine<Boss_Husky> stateMachine;
    private Boss_Husky_Action action;
    int currentState;
    /// <summary>
    /// Weights for the next random state, indexed like SetState: 0 idle, 1 move, 2 shoot, 3
    /// wait-then-rush, 4 run away. Only slots 0–4 exist, so BeShot and Death are never picked at
    /// random.
    /// </summary>
    int[] pattenOp;

    /// <summary>
    /// Contact hitbox on the child at index 3. Damage and knockback are copied into it once in
    /// Start, and it stays inactive until BodyAttack(true) turns it on.
    /// </summary>
    EmptyAttack bodyAttack;
    protected override void Awake()
    {
        base.Awake();
        bodyAttack = transform.GetChild(3).GetComponent<EmptyAttack>();
    }

    protected override void Start()
    {
        base.Start();
        // The action objects are created once here and reused on every visit, so each state resets
        // its own fields in its Start. Idle is installed as the first state.
        stateMachine = new StateMachine<Boss_Husky>(this);
        action = new Boss_Husky_Action();
        stateMachine.SetCurrentState(Action().IDLE());

        // Five slots, one for each parameter of SetRandPattenValue.
        pattenOp = new int[5];

        SetDamageCheck(true);
        bodyAttack.SetKnockBackValue(knockBackValue);
        bodyAttack.SetDamage(Damage);
        // The hitbox gets its values before it is deactivated. After this, BodyAttack only toggles
        // it on and off.
        bodyAttack.gameObject.SetActive(false);

        bulletPool.SetCreate((int)BossWeapon.Husky);
        FIndEnemy();
        // setOn gates both collision callbacks, so contacts before Start completes are ignored.
        setOn = true;

    }

    private void Update()
    {
        // Nothing runs, HP handling in MyHP included, until playGame is set.
        if (playGame)
        {
            stateMachine.StateUpdate();
            MyHP();
        }
    }
    public StateMachine<Boss_Husky> FSM()
    {
        return stateMachine;
    }
    public Boss_Husky_Action Action()
    {
        return action;
    }
    /// <summary>
    /// A number outside 0–7 leaves the current state unchanged but is still passed to
    /// base.SetState.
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
                FSM().ChangeState(Action().SHOOT());
                break;
            case 3:
                FSM().ChangeState(Action().WAITRUSH());
                break;
            case 4:
                FSM().ChangeState(Action().RUNAWAY());
                break;
            case 5:
                FSM().ChangeState(Action().RUSH());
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
    /// Rolls against whatever weights the current state last stored. The wall-collision handler
    /// uses this.
    /// </summary>
    public void RandState()
    {
        SetState(RandPattenValue());
    }
    /// <summary>
    /// Omitted weights default to 0, so SetRandPattenValue(100) makes Idle certain and
    /// (0,0,0,0,100) makes RunAway certain.
    /// </summary>
    public void SetRandPattenValue(int idle = 0 , int move = 0, int shoot = 0, int rush = 0, int raway = 0)
    {
        pattenOp[0] = idle;
        pattenOp[1] = move;
        pattenOp[2] = shoot;
        pattenOp[3] = rush;
        pattenOp[4] = raway;
    }
    /// <summary>
    /// Weighted pick: draws Rand in 1..total and walks the slots, subtracting each positive weight
    /// until Rand fits. With weights (0,30,40,30,0) and Rand 55, slot 1 fails and leaves 25, and
    /// slot 2 accepts it, giving 2 (Shoot). If every weight is zero, no slot matches and 0 (Idle)
    /// is returned.
    /// </summary>
    public int RandPattenValue()
    {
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
            // Zero-weight slots are skipped without changing Rand, so they can never be chosen.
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
    public void BodyAttack(bool on)
    {
        bodyAttack.gameObject.SetActive(on);
    }
    /// <summary>
    /// Takes a bone from the pool, copies damage and knockback into it, and places it at the boss
    /// position along dir.x. Returns without effect when the pool yields null.
    /// </summary>
    public void CreateBone()
    {
        Husky_Bone bone = bulletPool.Pop_Bone();
        if (bone == null) return;
        bone.SetKnockBackValue(knockBackValue);
        bone.SetDamage(Damage);
        bone.SetPosition(transform.position, dir.x, myScale);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (setOn)
        {
            // Any ground-like contact, matched by tag or by layer, ends a jump. Resetting jumping
            // here is what Rush and RunAway wait for to detect landing.
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ)
            {
                if (jumping != 0)
                {
                    Landing();
                    jumping = 0;
                }
            }
            // A wall contact while alive reflects an airborne boss and immediately re-rolls the
            // state from the current weights.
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
                // At hitCount 0 the hit is taken. At 1, this bullet is skipped and the counter is
                // reset to 0.
                if (hitCount == 0)
                {
                    // The boss takes a tenth of the bullet's damage, so a bullet reporting 50
                    // deals 5.
                    SetDamage(attackDamage, attackDamage.GetDamage() * 0.1f, 
                        collision.transform.right, 
                        collision.ClosestPoint(collision.transform.position));
                    BeShotEffect(collision.transform.position);
                    // Bullets on the Skilles layer stay active after hitting; all others are
                    // deactivated.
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
/// <summary>
/// Holds one instance of every Husky state. Each accessor returns the same object every time, so
/// per-visit values live in fields that the state's Start resets.
/// </summary>
public class Boss_Husky_Action
{
    Idle idle;
    Move move;
    Shoot shoot;
    WaitRush waitRush;
    Rush rush;
    RunAway rAway;
    BeShot beShot;
    Death death;
    public Boss_Husky_Action()
    {
        idle = new Idle();
        move = new Move();
        shoot = new Shoot();
        waitRush = new WaitRush();
        rush = new Rush();
        rAway = new RunAway();
        beShot = new BeShot();
        death = new Death();
    }
    public Idle IDLE()
    {
        return idle;
    }
    public Move MOVE()
    {
        return move;
    }
    public Shoot SHOOT()
    {
        return shoot;
    }
    public WaitRush WAITRUSH()
    {
        return waitRush;
    }
    public Rush RUSH()
    {
        return rush;
    }
    public RunAway RUNAWAY()
    {
        return rAway;
    }
    public BeShot BESHOT()
    {
        return beShot;
    }
    public Death DEATH()
    {
        return death;
    }
    public class Idle : State<Boss_Husky>
    {
        float delay;
        float waitDelay;
        public override void Start(Boss_Husky obj)
        {
            // Next pick after Idle: Move 30, Shoot 40, wait-then-rush 30 out of 100. Idle never
            // follows itself.
            obj.SetRandPattenValue(0, 30, 40, 30);
            obj.Ani.SetBool("Idle", true);
            delay = 0;
            // Idle lasts a random 0.5–1.5 seconds before the weighted choice is made.
            waitDelay = Random.Range(0.5f, 1.5f);
        }
        public override void Update(Boss_Husky obj)
        {
            delay += Time.deltaTime;
            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    public class Move : State<Boss_Husky>
    {
        float delay;
        public override void Start(Boss_Husky obj)
        {
            // Next pick after Move: Move 20, Shoot 50, wait-then-rush 30.
            obj.SetRandPattenValue(0, 20, 50, 30);
            obj.Ani.SetBool("Move", true);
            obj.FIndEnemy();
            // Random.Range(1, 101) yields 1..100, so values 81–100 reverse the direction, a 20%
            // chance.
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }
            delay = 0;
            // Speed[0], truncated to int, is passed as both SetMoveSpeed arguments.
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
        }
        public override void Update(Boss_Husky obj)
        {
            obj.Movement();
            delay += Time.deltaTime;
            if (delay > 3)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.Ani.SetBool("Move", false);
        }
    }
    public class Shoot : State<Boss_Husky>
    {
        float delay;
        Vector3 dir;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Husky obj)
        {
            // Only Idle can follow Shoot.
            obj.SetRandPattenValue(100);
            obj.Ani.SetBool("Shoot", true);
            obj.FIndEnemy();
            // dir is saved, reversed for the SetDir call, and then restored. SetDir therefore
            // applies the reversed direction while the stored dir stays as it was.
            dir = obj.dir;
            obj.dir *= -1;
            obj.SetDir();
            obj.dir = dir;
            delay = 0;
            obj.BodyAttack(true);
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_DogBullet", obj.transform.position, obj.transform);
            // The clip length sets when Update starts the sound again, which repeats it for as
            // long as Shoot lasts.
            soundTime = audioSource.clip.length;
            time = 0;
        }
        public override void Update(Boss_Husky obj)
        {
            time += Time.deltaTime;
            if(time > soundTime)
            {
                audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_DogBullet", obj.transform.position, obj.transform);
                time = 0;
            }
            delay += Time.deltaTime;
            // Shoot lasts 1 second.
            if (delay > 1)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            // Only the most recently created audio source is stopped.
            if(audioSource != null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Shoot", false);
            obj.BodyAttack(false);
        }
    }
    public class WaitRush : State<Boss_Husky>
    {
        float delay;
        float delay2;
        public override void Start(Boss_Husky obj)
        {
            // WaitRush leaves pattenOp untouched. It spawns dust every 0.05 seconds and after 2
            // seconds always switches to Rush.
            delay2 = 0;
            obj.Ani.SetBool("Wait", true);
            obj.FIndEnemy();
            delay = 0;
        }
        public override void Update(Boss_Husky obj)
        {
            delay2 += Time.deltaTime;
            if(delay2 > 0.05f)
            {
                obj.CreateDust(1);
                delay2 = 0;
            }
            delay += Time.deltaTime;
            if (delay > 2)
            {
                obj.SetState((int)HuskyState.Rush);
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.Ani.SetBool("Wait", false);
        }
    }
    public class Rush : State<Boss_Husky>
    {
        /// <summary>
        /// Stays 0 until the jump is launched, then becomes 1. This keeps the landing check from
        /// firing before take-off.
        /// </summary>
        int on;
        public override void Start(Boss_Husky obj)
        {
            // Only Idle can follow Rush.
            obj.SetRandPattenValue(100);
            obj.Ani.SetBool("Rush", true);
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            on = 0;
            obj.BodyAttack(true);
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DogJump", obj.transform);
        }
        public override void Update(Boss_Husky obj)
        {
            if (obj.jumping > 0)
            {
                obj.Movement();
            }
            // The first frame on the ground launches the jump. Landing counts once the collision
            // handler has reset jumping and vertical velocity is exactly zero.
            if (obj.jumping == 0 && on == 0)
            {
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if (on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.Ani.SetBool("End", false);
            obj.Ani.SetBool("Rush", false);
            obj.BodyAttack(false);
        }
    }
    public class RunAway : State<Boss_Husky>
    {
        int on;
        public override void Start(Boss_Husky obj)
        {
            on = 0;
            obj.BodyAttack(true);
            obj.Ani.SetBool("RunAway", true);
            // Next pick after RunAway: Idle 20, Move 40, wait-then-rush 40. Shoot is excluded.
            obj.SetRandPattenValue(20, 40, 0, 40);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            // Starts opposite the transform's right, with the same 20% chance to turn back.
            obj.dir = obj.transform.right * -1;
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
            }
            obj.SetDir();
        }
        public override void Update(Boss_Husky obj)
        {
            if (obj.jumping > 0)
            {
                // While the boss is falling, the FCol collider is switched back on if it is off.
                if (obj.Rigid2D.velocity.y < 0 && !obj.FCol().enabled)
                {
                    obj.FCol().enabled = true; ;
                }
                obj.Movement();
            }
            if (obj.jumping == 0 && on == 0)
            {
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if (on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.Ani.SetBool("RunAway", false);
            // Restores damage checking and WeekNess, which BeShot turns off; BeShot always leads
            // into RunAway.
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    public class BeShot : State<Boss_Husky>
    {
        float delay;
        public override void Start(Boss_Husky obj)
        {
            // Only RunAway can follow, so every hit plays out as a pause followed by running away.
            obj.SetRandPattenValue(0, 0, 0, 0, 100);
            delay = 0;
            // For 0.2 seconds damage checking is off, so OnTriggerEnter2D ignores further bullets.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_DogBeShot", obj.transform);
        }
        public override void Update(Boss_Husky obj)
        {
            delay += Time.deltaTime;
            if(delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Husky obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    public class Death : State<Boss_Husky>
    {
        float delay;
        public override void Start(Boss_Husky obj)
        {
            delay = 0;
            obj.WeekNess(false);
            // When GetActiveOn is false the component is disabled. That stops Update, and with it
            // this state's Update.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }
            obj.SetDamageCheck(false);
            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.BodyAttack(false);
        }
        public override void Update(Boss_Husky obj)
        {
            delay += Time.deltaTime;
            // After 2 seconds an active boss calls FadeDie every frame until GetFadeOn reports
            // true, then returns to Idle.
            if (delay > 2)
            {
                if(obj.GetActiveOn())
                {
                    obj.FadeDie();
                }
                if (obj.GetFadeOn())
                {
                    obj.SetState((int)HuskyState.Idle);
                }
            }
        }
        /// <summary>
        /// Reverses the flags set in Start, so a revived boss can be hit and collide again.
        /// </summary>
        public override void End(Boss_Husky obj)
        {
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }

}
