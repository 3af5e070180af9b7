/*
 * Defines the armadillo's seven behaviour states and hands out one shared instance of each. One
 * Boss_Armadillo_Action is built per boss, so a state's fields persist between visits and its
 * Start resets the timers. Each Start also sets the weights drawn when the state ends: both
 * attacks lead back to Idle or Move, BeShot always leads to RunAway, and Idle, Move and RunAway
 * can lead to either attack. The spinning states turn on the body hitbox and foot, hide the weak
 * point and set the box collider to a 0.29 square. Their End restores the 0.35 by 0.2 box at
 * offset -0.02.
 */
using UnityEngine;

public class Boss_Armadillo_Action
{
    #region ACT_NODE
    Idle idle;
    Move move;
    Attack_A attack1;
    Attack_B attack2;
    BeShot beShot;
    Death death;
    RunAway rAway;
    #endregion
    public Boss_Armadillo_Action()
    {
        idle = new Idle();
        move = new Move();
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
    public Attack_A ATTACKFIRST()
    {
        return attack1;
    }
    public Attack_B ATTACKSECOND()
    {
        return attack2;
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
    /// <summary>
    /// Waits a random 0.5 to 2 seconds, then draws the next state. The weights favour Move (50 of
    /// 100), give 20 to each attack and 10 to staying idle.
    /// </summary>
    public class Idle : State<Boss_Armadillo>
    {
        float delay;
        float rand;
        public override void Start(Boss_Armadillo obj)
        {
            obj.SetRandPattenValue(10, 50, 20, 20, 0);
            obj.Ani.SetBool("Idle", true);
            delay = 0f;
            rand = Random.Range(0.5f, 2f);
        }
        public override void Update(Boss_Armadillo obj)
        {
            delay += Time.deltaTime;
            if (delay > rand)
            {
                obj.SetState(obj.RandPattenValue());
                delay = 0f;
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    /// <summary>
    /// Walks in a random direction at Speed[0] for three seconds, then draws again.
    /// </summary>
    public class Move : State<Boss_Armadillo>
    {
        float delay;
        public override void Start(Boss_Armadillo obj)
        {
            obj.SetRandPattenValue(20, 20, 30, 30, 0);
            obj.Ani.SetBool("Move", true);
            delay = 0f;
            // Speed[0] is truncated to an int for both arguments, so 2.7 becomes 2.
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            // The int overload of Random.Range excludes its upper bound, so the direction is 0 or
            // 1.
            obj.SetDirection(Random.Range(0, 2));
        }
        public override void Update(Boss_Armadillo obj)
        {
            obj.Movement();
            delay += Time.deltaTime;
            if (delay > 3f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            obj.Ani.SetBool("Move", false);
        }
    }
    /// <summary>
    /// Spins in place for 1.4 seconds, then keeps spinning while moving until 4.4 seconds, raising
    /// dust every 0.05 seconds. It then returns to Idle (75) or Move (25).
    /// </summary>
    public class Attack_A : State<Boss_Armadillo>
    {
        float delay;
        float delay2;
        float angle;
        float rotSpeed;
        Vector3 dir;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Armadillo obj)
        {
            obj.SetRandPattenValue(75, 25, 0, 0, 0);
            obj.Ani.SetBool("Attack1", true);
            obj.FIndEnemy();
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            delay = 0f;
            delay2 = 0f;
            angle = 0f;
            rotSpeed = 50f;
            obj.BodyAttack(true);
            obj.WeekNess(false);
            // FCol stays off for the whole spin and is turned back on in End.
            obj.FCol().enabled = false;
            obj.CirCleFoot(true);
            obj.SetBoxColSize(new Vector2(0, 0), new Vector2(0.29f, 0.29f));
            audioSource=SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack",obj.transform.position,obj.transform);
            // The clip length sets when Update starts the sound again, so it repeats for as long
            // as the state lasts.
            soundTime = audioSource.clip.length;
            time = 0f;
        }
        public override void Update(Boss_Armadillo obj)
        {
            delay2 += Time.deltaTime;
            if (delay2 > 0.05f)
            {
                obj.CreateDust(1);
                delay2 = 0f;
            }
            delay += Time.deltaTime;
            time += Time.deltaTime;
            if(time > soundTime)
            {
                audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack", obj.transform.position, obj.transform);
                time = 0;
            }
            RotationAttack(obj);
            if (delay > 1.4f)
            {
                obj.Movement();
                if (delay > 4.4f)
                {
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            if(audioSource != null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Attack1", false);
            obj.BodyAttack(false);
            obj.WeekNess(true);
            obj.FCol().enabled = true;
            obj.CirCleFoot(false);
            obj.RotationBody(Vector3.zero);
            obj.SetBoxColSize(new Vector2(0, -0.02f), new Vector2(0.35f, 0.2f));
        }
        /// <summary>
        /// angle grows by 50 per second and is added on top of the current rotation each frame, so
        /// the turn per frame keeps growing. After one second each frame adds about 50 degrees,
        /// after two seconds about 100. At 360 angle falls back to 0 and the build-up starts over.
        /// </summary>
        void RotationAttack(Boss_Armadillo obj)
        {
            angle += Time.deltaTime * rotSpeed;
            if (angle >= 360f)
            {
                angle = 0;
            }
            obj.RotationBody(obj.transform.eulerAngles + Vector3.forward * angle);
        }
    }
    /// <summary>
    /// Raises dust for 2 seconds while winding up, then makes three spinning jumps. Each landing
    /// throws stones through Boss_Armadillo's collision handler. It then returns to Idle (25) or
    /// Move (75).
    /// </summary>
    public class Attack_B : State<Boss_Armadillo>
    {
        float delay2;
        float delay;
        float angle;
        float rotSpeed;
        int count;
        int on;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Armadillo obj)
        {
            obj.SetRandPattenValue(25, 75, 0, 0, 0);
            on = 0;
            delay = 0f;
            delay2 = 0f;
            angle = 0f;
            rotSpeed = 50f;
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            obj.BodyAttack(true);
            obj.Ani.SetBool("Attack2", true);
            count = 0;
            obj.CirCleFoot(true);
            obj.WeekNess(false);
            obj.SetDirection(Random.Range(0, 2));
            obj.SetBoxColSize(new Vector2(0, 0), new Vector2(0.29f, 0.29f));
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack", obj.transform.position, obj.transform);
            soundTime = audioSource.clip.length;
            time = 0f;
        }
        public override void Update(Boss_Armadillo obj)
        {
            if (delay < 2f)
            {
                delay2 += Time.deltaTime;
                if (delay2 > 0.05f)
                {
                    obj.CreateDust(1);
                    delay2 = 0f;
                }
            }
            delay += Time.deltaTime;
            if (delay > 2f)
            {
                time += Time.deltaTime;
                if (time > soundTime)
                {
                    audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack", obj.transform.position, obj.transform);
                    time = 0;
                }
                RotationAttack(obj);
                // Moves horizontally only while in the air, so the boss stays put between jumps.
                if (obj.jumping > 0)
                {
                    obj.Movement();
                }
                // on stops one jump from being counted twice. It is set at take-off and cleared
                // only after landing, once jumping is 0 and vertical velocity is exactly zero.
                if (obj.jumping == 0 && on == 0)
                {
                    obj.Jump(obj.JumpPower[0]);
                    on = 1;
                    count++;
                }
                else if (on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0f)
                {
                    on = 0;
                    // count rises at take-off, so the draw happens after the third jump has
                    // landed.
                    if (count >= 3)
                    {
                        obj.SetState(obj.RandPattenValue());
                    }
                }
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Attack2", false);
            obj.BodyAttack(false);
            obj.CirCleFoot(false);
            obj.FCol().enabled = true;
            obj.WeekNess(true);
            obj.RotationBody(Vector3.zero);
            obj.SetBoxColSize(new Vector2(0, -0.02f), new Vector2(0.35f, 0.2f));
        }
        void RotationAttack(Boss_Armadillo obj)
        {
            angle += Time.deltaTime * rotSpeed;
            if (angle >= 360f)
            {
                angle = 0;
            }
            obj.RotationBody(obj.transform.eulerAngles + Vector3.forward * angle);
        }
    }
    /// <summary>
    /// After 0.3 seconds, makes one spinning jump and draws the next state once it has landed. The
    /// weights 5, 15, 40, 40 favour the two attacks.
    /// </summary>
    public class RunAway : State<Boss_Armadillo>
    {
        float angle;
        float rotSpeed;
        float delay;
        int on;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Armadillo obj)
        {
            on = 0;
            delay = 0f;
            angle = 0f;
            rotSpeed = 50f;
            obj.BodyAttack(true);
            obj.CirCleFoot(true);
            obj.WeekNess(false);
            obj.SetBoxColSize(new Vector2(0, 0), new Vector2(0.29f, 0.29f));
            obj.Ani.SetBool("RunAway", true);
            obj.SetRandPattenValue(5, 15, 40, 40, 0);
            obj.SetMoveSpeed((int)obj.Speed[3], (int)obj.Speed[3]);
            obj.dir = obj.transform.right * -1f;
            // dir points opposite to transform.right. Random.Range(1, 101) yields 1 to 100, so 81
            // to 100 flip it back, a 20 percent chance of moving forward.
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1f;
            }
            obj.SetDir();
            delay = 0f;
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack", obj.transform.position, obj.transform);
            soundTime = audioSource.clip.length;
            time = 0f;
        }
        public override void Update(Boss_Armadillo obj)
        {
            time += Time.deltaTime;
            if (time > soundTime)
            {
                audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_ArmadilloAttack", obj.transform.position, obj.transform);
                time = 0;
            }
            delay += Time.deltaTime;
            if (delay > 0.3f)
            {
                RotationAttack(obj);
                if (obj.jumping > 0)
                {

                    // Once the boss starts falling, FCol is turned back on if it is off.
                    if (obj.Rigid2D.velocity.y < 0 && !obj.FCol().enabled)
                    {
                        obj.FCol().enabled = true;
                    }
                    obj.Movement();
                }
                if (obj.jumping == 0 && on == 0)
                {
                    obj.Jump(obj.JumpPower[0]);
                    on = 1;
                }
                else if (on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0f)
                {
                    on = 0;
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
            obj.BodyAttack(false);
            obj.CirCleFoot(false);
            obj.FCol().enabled = true;
            obj.WeekNess(true);
            obj.RotationBody(Vector3.zero);
            obj.SetBoxColSize(new Vector2(0, -0.02f), new Vector2(0.35f, 0.2f));
            obj.Ani.SetBool("RunAway", false);
        }
        void RotationAttack(Boss_Armadillo obj)
        {
            angle += Time.deltaTime * rotSpeed;
            if (angle >= 360f)
            {
                angle = 0;
            }
            obj.RotationBody(obj.transform.eulerAngles + Vector3.forward * angle);
        }
    }
    /// <summary>
    /// A 0.2 second stagger with damage and the weak point turned off. All 100 weight sits on index
    /// 4, so it always ends in RunAway.
    /// </summary>
    public class BeShot : State<Boss_Armadillo>
    {
        float delay;
        public override void Start(Boss_Armadillo obj)
        {
            obj.SetRandPattenValue(0, 0, 0, 0, 100);
            delay = 0f;
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }
        public override void Update(Boss_Armadillo obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    /// <summary>
    /// Turns off damage, the weak point, BCol and the body hitbox, then waits 2 seconds and fades
    /// out if GetActiveOn is true. When GetFadeOn reports the fade done, it switches to Idle, which
    /// runs End and so calls SetDie(true) and turns BCol back on.
    /// </summary>
    public class Death : State<Boss_Armadillo>
    {
        float delay;
        public override void Start(Boss_Armadillo obj)
        {
            delay = 0f;
            obj.WeekNess(false);
            if (!obj.GetActiveOn())
            {
                // With the component disabled, Unity stops calling Boss_Armadillo.Update, so this
                // state's Update no longer runs from there.
                obj.enabled = false;
            }
            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.SetDamageCheck(false);
            obj.BodyAttack(false);
        }
        public override void Update(Boss_Armadillo obj)
        {
            delay += Time.deltaTime;
            if (delay > 2f)
            {
                if (obj.GetActiveOn())
                {
                    obj.FadeDie(1f);
                }
                if (obj.GetFadeOn())
                {
                    obj.SetState((int)ArmadilloState.Idle);
                }
            }
        }
        public override void End(Boss_Armadillo obj)
        {
            delay = 0f;
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }
}
