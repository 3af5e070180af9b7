/*
 * Defines the starfish boss's behaviour states as nested State<Boss_Starfish> classes, each with
 * Start, Update and End hooks that drive the boss through its Ani animator, Rigid2D body and
 * helper methods. Each Start sets animator flags and the five numbers passed to
 * SetRandPattenValue. Update counts time or watches jumping and vertical velocity, then hands
 * control on through SetState, usually with RandPattenValue's result, or with RunAway when
 * CheckEnemy is true. End clears what Start set. The outer class builds one instance of every
 * state in its constructor and returns that same instance from each getter, so per-entry fields
 * must be reset in Start.
 */
using UnityEngine;


public class Boss_Starfish_Action
{
    public class Idle : State<Boss_Starfish>
    {
        private float delay = 0f;
        private float waitDelay=0f;
        public override void Start(Boss_Starfish obj)
        {
            obj.Ani.SetBool("Idle",true);
       
            delay = 0f;
            // Rolls a new wait between 1 and 2 seconds on each entry, so the pause before the next
            // decision varies.
            waitDelay = Random.Range(1f, 2f);
            obj.SetRandPattenValue(10, 50, 25, 15, 0);
        }
        public override void Update(Boss_Starfish obj)
        {
            
        delay += Time.deltaTime;
            if(delay> waitDelay)
            {
                // After the wait, a detected enemy always wins over the random pick; the return
                // leaves before the random branch can also switch state in the same frame.
                if (obj.CheckEnemy())
                {
                    obj.SetState((int)StarfishState.RunAway);
                    return;
                }
                 if (!obj.CheckEnemy())
                {
                    obj.SetState(obj.RandPattenValue());
                    
                }
            }
        }

        public override void End(Boss_Starfish obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    public class Move : State<Boss_Starfish>
    {
        private float delay = 0f;
        public override void Start(Boss_Starfish obj)
        {
            obj.SetRandPattenValue(10, 40, 30, 20, 0);
            obj.Ani.SetBool("Move", true);
            delay = 0f;
          
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            // With int bounds Random.Range excludes the upper bound, so the direction argument is
            // 0 or 1.
            obj.SetDirection(Random.Range(0, 2));
        }
        public override void Update(Boss_Starfish obj)
        {
            obj.Movement();
            
            delay += Time.deltaTime;
            // A fixed 3-second walk, then the same enemy-or-random decision as Idle.
            if(delay>3f)
            {
                if (obj.CheckEnemy())
                {
                    obj.SetState((int)StarfishState.RunAway);
                    return;
                }
                 if (!obj.CheckEnemy())
                {
                    obj.SetState(obj.RandPattenValue());
                    
                }
            }
        }

        public override void End(Boss_Starfish obj)
        {
            obj.Ani.SetBool("Move", false);
            
        }
    }
    public class Jump : State<Boss_Starfish>
    {
        /// <summary>
        /// on is 0 before the jump is launched and 1 afterwards; Start resets it because the same
        /// instance is used on every entry.
        /// </summary>
        private int on;
        
        public override void Start(Boss_Starfish obj)
        {
            obj.SetRandPattenValue(25, 45, 20, 10, 0);
            obj.Ani.SetBool("Jump", true);
            obj.SetDirection(Random.Range(0, 2));
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            on = 0;
        }
        public override void Update(Boss_Starfish obj)
        {
            if(obj.jumping>0)
            {
                // Once the boss starts falling, FCol is turned back on if it was disabled, as
                // AttackFirst does while winding up.
                if(obj.Rigid2D.velocity.y <0 && !obj.FCol().enabled)
                {
                    obj.FCol().enabled = true;
                }
                obj.Movement();
            }
            
            // Launches only once, and only while jumping is 0.
            if (obj.jumping==0 && on == 0)
            {
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if (on == 1)
            {
                if(obj.jumping==0)
                {
                    // Landing is detected when jumping is back to 0 after the launch and vertical
                    // velocity is exactly zero; until then the state keeps steering in the air.
                    if (obj.Rigid2D.velocity.y == 0)
                    {
                        // The End flag and a direct play of JumpEnd show the landing; End() clears
                        // both the Jump and End flags when the state switches.
                        obj.Ani.SetBool("End", true);
                        obj.Ani.Play("JumpEnd");
                        if (obj.CheckEnemy())
                        {
                            obj.SetState((int)StarfishState.RunAway);
                            return;
                        }
                         if (!obj.CheckEnemy())
                        {
                            obj.SetState(obj.RandPattenValue());
                            
                        }
                        
                        
                    }
                }
                

            }

        }

        public override void End(Boss_Starfish obj)
        {
            obj.Ani.SetBool("Jump", false);
            obj.Ani.SetBool("End", false);
            
        }
    }

    public class AttackFirst : State<Boss_Starfish>
    {
        private float delay = 0f;
        private float delay2=0;
        private float angle;
        private float rotSpeed;
        private Vector3 dir;
        private float gravity;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Starfish obj)
        {
            delay2 = 0;
            obj.SetRandPattenValue(100, 0, 0, 0, 0);
            obj.Ani.SetBool("Attack1", true);
            // FIndEnemy runs before charObj is read, so the charge direction points from the boss
            // to that target at the moment of entry and stays fixed for the whole attack.
            obj.FIndEnemy();
            dir = (obj.charObj.position - obj.transform.position).normalized;
            obj.dir = dir;
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            delay = 0f;
            angle = 0f;
            rotSpeed = 500f;
            obj.Attack(true);
            // Gravity is saved and zeroed so the charge travels in a straight line along dir; only
            // End puts the saved value back.
            gravity = obj.Rigid2D.gravityScale;
            obj.Rigid2D.gravityScale = 0f;

            // The clip length is kept so the sound can be restarted each time it would finish.
            audioSource = SoundSystem._instence.GetCreateAudioClip("E_StartFishAttack", obj.transform.position, obj.transform);
            soundTime = audioSource.clip.length;
            time = 0;
        }
        public override void Update(Boss_Starfish obj)
        {
            
            delay += Time.deltaTime;
            // Wind-up for the first 1.2 s: each time more than 0.05 s has built up, at most about
            // 24 times, a dust puff spawns and FCol is disabled.
            if (delay < 1.2f)
            {
                delay2 += Time.deltaTime;
                if (delay2 > .05f)
                {
                    obj.CreateDust(1);
                    delay2 = 0;
                    obj.FCol().enabled = false;
                }
                

            }
            
            // From 1.2 s to 3.2 s the boss spins, moves along dir and keeps the sound going, then
            // picks its next state.
            if (delay >1.2f)
            {
                time += Time.deltaTime;
                // time only counts during the charge, so the first replay comes at 1.2 s plus the
                // clip length.
                if (time > soundTime)
                {
                    audioSource = SoundSystem._instence.GetCreateAudioClip("E_StartFishAttack", obj.transform.position, obj.transform);
                    time = 0;
                }
                RotationAttack(obj);

                obj.Movement();

                if (delay > 3.2f)
                {
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }

        public override void End(Boss_Starfish obj)
        {
            // audioSource holds only the most recently created clip, so that is the one stopped.
            if (audioSource != null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Attack1", false);
            // Rotation goes back to zero, undoing the spin from RotationAttack.
            obj.RotationBody(Vector3.zero);
            obj.Attack(false);
            obj.Rigid2D.gravityScale = gravity;
        }
        /// <summary>
        /// Adds rotSpeed degrees per second: at 500 a full turn takes 0.72 s, and a 0.02 s frame
        /// adds 10 degrees. Past 360 the angle snaps to 0, dropping any overshoot.
        /// </summary>
        private void RotationAttack(Boss_Starfish obj)
        {
            angle += Time.deltaTime * rotSpeed;
            if (angle >= 360)
            {
                angle = 0;
            }

            obj.RotationBody(Vector3.forward * angle);
        }
    }
    public class AttackSecond : State<Boss_Starfish>
    {
        private float delay = 0f;
        private float delay2 = 0;
        private float angle;
        private float rotSpeed;
        private int on;
        AudioSource audioSource;
        float soundTime;
        float time;
        public override void Start(Boss_Starfish obj)
        {
            delay2 = 0;
            obj.SetRandPattenValue(100, 0, 0, 0, 0);
            on = 0;
            delay = 0f;
            angle = 0f;
            rotSpeed = 500f;
            obj.SetMoveSpeed((int)obj.Speed[3], (int)obj.Speed[3]);
            obj.Attack(true);
            obj.Ani.SetBool("Attack2", true);
            obj.SetDirection(Random.Range(0, 2));
            audioSource = SoundSystem._instence.GetCreateAudioClip("E_StartFishAttack", obj.transform.position, obj.transform);
            soundTime = audioSource.clip.length;
            time = 0;
        }
        public override void Update(Boss_Starfish obj)
        {
            // Dust is checked before delay is advanced, and this 2-second wind-up, unlike
            // AttackFirst's, leaves FCol as it is.
            if (delay < 2f)
            {
                delay2 += Time.deltaTime;
                if (delay2 > .05f)
                {
                    obj.CreateDust(1);
                    delay2 = 0;
                }
            }
            delay += Time.deltaTime;
            if (delay >2f)
            {
                time += Time.deltaTime;
                if (time > soundTime)
                {
                    audioSource = SoundSystem._instence.GetCreateAudioClip("E_StartFishAttack", obj.transform.position, obj.transform);
                    time = 0;
                }
                RotationAttack(obj);
                if (obj.jumping > 0)
                {
                    obj.Movement();
                }

                // After the wind-up it jumps once with JumpPower[1], spinning throughout and
                // moving only while airborne; landing goes straight to RandPattenValue with no
                // CheckEnemy test.
                if (obj.jumping == 0 && on == 0)
                {
                    obj.Jump(obj.JumpPower[1]);
                    on = 1;

                }
                else if (on == 1)
                {
                    if (obj.jumping == 0)
                    {
                        if (obj.Rigid2D.velocity.y == 0)
                        {
                            obj.Ani.SetBool("End", true);
                            obj.Ani.Play("JumpEnd");
                            obj.SetState(obj.RandPattenValue());
                        }
                    }

                }

            }
        }


        public override void End(Boss_Starfish obj)
        {
            if(audioSource!=null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Attack2", false);
            obj.Attack(false);
            obj.RotationBody(Vector3.zero);
            obj.Ani.SetBool("End", false);
        }
        private void RotationAttack(Boss_Starfish obj)
        {
            angle += Time.deltaTime * rotSpeed;
            if (angle >= 360)
            {
                angle = 0;
            }

            obj.RotationBody(Vector3.forward * angle);
        }
    }
    public class RunAway : State<Boss_Starfish>
    {
        
        private int on;
        public override void Start(Boss_Starfish obj)
        {
            on = 0;
            obj.Ani.SetBool("RunAway", true);
            obj.SetRandPattenValue(10,50,25,15,0);
            obj.SetMoveSpeed((int)obj.Speed[4], (int)obj.Speed[4]);
            // Heads opposite to the boss's facing; Random.Range(1,101) gives 1 to 100, so values
            // 81 to 100 flip it back, a 20 percent chance.
            obj.dir = obj.transform.right*-1;
            if(Random.Range(1,101)>80)
            {
                obj.dir *= -1;
            }
            
            obj.SetDir();
        }
        public override void Update(Boss_Starfish obj)
        {
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0 && !obj.FCol().enabled)
                {
                    obj.FCol().enabled = true;
                }
                obj.Movement();
            }

            if (obj.jumping == 0 && on == 0)
            {
                // Half of JumpPower[1], the power AttackSecond uses in full.
                obj.Jump(obj.JumpPower[1]*.5f);
                on = 1;

            }
            else if (on == 1)
            {
                if (obj.jumping == 0)
                {
                    if (obj.Rigid2D.velocity.y == 0)
                    {
                        obj.Ani.SetBool("End", true);
                        obj.Ani.Play("JumpEnd");
                        obj.SetState(obj.RandPattenValue());
                    }
                }


            }



        }

        public override void End(Boss_Starfish obj)
        {
            obj.Ani.SetBool("RunAway", false);
            
        }
    }
    public class BeShot : State<Boss_Starfish>
    {
        private float delay = 0f;
        public override void Start(Boss_Starfish obj)
        {
            // The only state that puts a non-zero number in just the fifth slot.
            obj.SetRandPattenValue(0, 0, 0, 0, 100);
            delay = 0f;
            // Damage checks and weakness are off for 0.2 s; End turns them back on whatever state
            // comes next.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }
        public override void Update(Boss_Starfish obj)
        {
            delay += Time.deltaTime;
            if(delay>.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Starfish obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    
    public class Death : State<Boss_Starfish>
    {
        private float delay = 0f;
        public override void Start(Boss_Starfish obj)
        {
            
            obj.WeekNess(false);
            // If GetActiveOn is false, the boss component itself is disabled.
            if(obj.GetActiveOn()==false)
            {
                obj.enabled = false;
            }
            obj.SetDamageCheck(false);
            obj.SetDie(false);
            obj.BCol().enabled = false;
            delay = 0;
            obj.Attack(false);
        }
        public override void Update(Boss_Starfish obj)
        {
            delay += Time.deltaTime;
            // After 2 s, FadeDie(1f) is called every frame while GetActiveOn is true; once
            // GetFadeOn reports true the boss is sent to Idle.
            if(delay>2f)
            {
                if (obj.GetActiveOn())
                {
                    obj.FadeDie(1f);
                }
                if (obj.GetFadeOn())
                {
                    
                    obj.SetState((int)StarfishState.Idle);
                }

            }
            
        }

        public override void End(Boss_Starfish obj)
        {
            // Reverses Start's SetDie, WeekNess and BCol changes; Attack stays off.
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }
    private Idle idle;
    private Move move;
    private Jump jump;

    private AttackFirst attack1;
    private AttackSecond attack2;
    private BeShot beShot;
    private Death death;
    private RunAway rAway;
    /// <summary>
    /// One instance per state is created here and shared for the object's lifetime; the getters
    /// never allocate.
    /// </summary>
    public Boss_Starfish_Action()
    {
        idle = new Idle();
        move = new Move();
        jump = new Jump();
        attack1 = new AttackFirst();
        attack2 = new AttackSecond();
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
    public AttackFirst ATTACKFIRST()
    {
        return attack1;
    }
    public AttackSecond ATTACKSECOND()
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
}
