/*
 * Holds the sheep boss's states as nested State<Boss_Sheep> classes plus one shared instance of
 * each. The jumping states wait for Boss_Sheep.jumping to fall to 0 on landing, then jump again or
 * draw the next state. They move only while airborne and switch the animator from Jump to Go as
 * the body starts to fall. Each Start sets the weights that RandPattenValue uses when that state
 * ends, so the cycle through jumps, WaitHigh and HighJump back to Idle follows from these numbers.
 * Each hitbox a Start shows has a matching hide call in End.
 */
using UnityEngine;

public class Boss_Sheep_Action
{
    public class Idle : State<Boss_Sheep>
    {
        float delay, waitDelay;
        public override void Start(Boss_Sheep obj)
        {
            // Draw when idle ends: 40% JumpUp, 40% JumpDown and 20% slot 3, which SetState turns
            // into WaitHigh and then a high jump.
            obj.SetRandPattenValue(0,40,40,20,0);
            obj.Ani.SetBool("Idle", true);
            delay = 0;
            // The pause is a random 0.5 to 1.5 seconds, chosen again on each entry.
            waitDelay = Random.Range(0.5f, 1.5f);
        }

        public override void Update(Boss_Sheep obj)
        {
            delay += Time.deltaTime;
            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }
    public class JumpUp : State<Boss_Sheep>
    {
        int count;
        float delay;
        public override void Start(Boss_Sheep obj)
        {
            obj.SetRandPattenValue(20,20,40,20,0);
            obj.FIndEnemy();
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            count = 0;
            obj.JumpAttack(true);
        }

        public override void Update(Boss_Sheep obj)
        {
            if (obj.jumping > 0)
            {
                // Falling velocity with the Jump flag still set marks the top of the arc; clearing
                // the flag makes this switch happen once per jump, and FCol is enabled for the
                // fall.
                if (obj.Rigid2D.velocity.y < 0f && obj.Ani.GetBool("Jump") == true)
                {
                    obj.Ani.SetBool("Go", true);
                    obj.Ani.SetBool("Jump", false);
                    obj.FCol().enabled = true;
                }
                obj.Movement();
            }
            if (obj.jumping == 0)
            {
                // Three jumps per entry: count rises as each jump starts, and after the third
                // landing count equals 3 and a new state is drawn.
                if (count < 3)
                {
                    delay += Time.deltaTime;
                    // delay only has to exceed 0, so the next jump starts on the first grounded
                    // frame with any elapsed time.
                    if (delay > 0f)
                    {
                        count++;
                        obj.Ani.SetBool("Jump", true);
                        obj.Ani.SetBool("Go", false);
                        obj.FIndEnemy();
                        // Before each jump the boss re-aims at the enemy; a roll of 81 to 100
                        // (20%) jumps the other way.
                        if (Random.Range(1, 101) > 80) { obj.dir *= -1f; obj.SetDir();}
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_Jump", obj.transform);
                        obj.Jump(obj.JumpPower[0]);
                        delay = 0f;
                    }
                }
                else if(count == 3)
                {
                    obj.SetState(obj.RandPattenValue());
                }
			}
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("Go", false);
            obj.Ani.SetBool("Jump", false);
            obj.JumpAttack(false);
        }
    }

    public class JumpDown : State<Boss_Sheep>
    {
        int count;
        float delay;
        public override void Start(Boss_Sheep obj)
        {
            // Same three-jump loop as JumpUp with the second speed and jump power, and weights
            // leaning toward JumpUp at 40%.
            obj.SetRandPattenValue(20,40,20,20,0);
            obj.FIndEnemy();
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            count = 0;
            obj.JumpAttack(true);
        }

        public override void Update(Boss_Sheep obj)
        {
            if (obj.jumping > 0)
            {
                // Unlike JumpUp, FCol is not enabled mid-fall; End enables it when the state
                // finishes.
                if (obj.Rigid2D.velocity.y < 0f && obj.Ani.GetBool("Jump") == true)
                {
                    obj.Ani.SetBool("Go", true);
                    obj.Ani.SetBool("Jump", false);
                }
                obj.Movement();
            }
            if (obj.jumping == 0)
            {
                if (count < 3)
                {
                    delay += Time.deltaTime;
                    if (delay > 0f)
                    {
                        count++;
                        obj.Ani.SetBool("Jump", true);
                        obj.Ani.SetBool("Go", false);
                        obj.FIndEnemy();
                        if (Random.Range(1, 101) > 80) { obj.dir *= -1f; obj.SetDir(); }
                        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_Jump", obj.transform);
                        obj.Jump(obj.JumpPower[1]);
                        delay = 0f;
                    }
                }
                else if (count == 3)
                {
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("Go", false);
            obj.Ani.SetBool("Jump", false);
            obj.JumpAttack(false);
            obj.FCol().enabled = true;
        }
    }

    public class WaitHigh : State<Boss_Sheep>
    {
        float delay, delay2;
        public override void Start(Boss_Sheep obj)
        {
            obj.Ani.SetBool("WaitHigh", true);
            delay = 0f;
            // Squashes the body for the wind-up; End restores the saved scale, including when the
            // state is left early.
            obj.SetJumpScale();
        }

        public override void Update(Boss_Sheep obj)
        {
            // Every 0.05 s dust spawns on both sides (1 and -1) while the body wriggles every
            // frame.
            delay2 += Time.deltaTime;
            if (delay2 > 0.05f)
            {
                obj.CreateDust(1);
                obj.CreateDust(-1);
                delay2 = 0f;
            }
            obj.Wrigglingly();
            delay += Time.deltaTime;
            // After 1.5 seconds of wind-up the high jump follows directly, with no random draw.
            if (delay > 1.5f)
            {
                obj.SetState((int)SheepState.HighJump);
                delay = 0f;
            }
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("WaitHigh", false);
            obj.ResetScale();
        }
    }

    public class HighJump : State<Boss_Sheep>
    {
        bool on;
        public override void Start(Boss_Sheep obj)
        {
            // Only Idle has weight, so landing from the high jump always leads to Idle.
            obj.SetRandPattenValue(100,0,0,0,0);
            obj.FIndEnemy();
            // Fixed speeds, not the Speed array values the other states use.
            obj.SetMoveSpeed(120f, 150f);
            on = false;
            obj.HighJumpAttack(true);
        }

        public override void Update(Boss_Sheep obj)
        {
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0f && obj.Ani.GetBool("Jump") == true)
                {
                    obj.Ani.SetBool("Go", true);
                    obj.Ani.SetBool("Jump", false);
                }
                obj.Movement();
            }
            if(obj.jumping == 0)
            {
                if(!on)
                {
                    obj.Ani.SetBool("Jump", true);
                    obj.Ani.SetBool("Go", false);
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_Jump", obj.transform);
                    obj.Jump(obj.JumpPower[2]);
                    on = true;
                }
                else if(on && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0f)
                {
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("Go", false);
            obj.Ani.SetBool("Jump", false);
            obj.HighJumpAttack(false);
            obj.FCol().enabled = true;
        }
    }

    public class RunAway : State<Boss_Sheep>
    {
        int on;
        public override void Start(Boss_Sheep obj)
        {
            obj.Ani.SetBool("RunAway", true);
            // After the escape hop: Idle 30%, JumpUp 10%, JumpDown 10%, WaitHigh 50%.
            obj.SetRandPattenValue(30,10,10,50,0);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            // Faces opposite the body's local right axis and hops once that way with the first
            // jump power and third speed.
            obj.dir = obj.transform.right * -1f;
            obj.SetDir();
            obj.JumpAttack(true);
            on = 0;
        }

        public override void Update(Boss_Sheep obj)
        {
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0f && obj.Ani.GetBool("Jump") == true)
                {
                    obj.Ani.SetBool("Go", true);
                    obj.Ani.SetBool("Jump", false);
                    obj.FCol().enabled = true;
                }
                obj.Movement();
            }
            if (obj.jumping == 0)
            {
                if(on == 0)
                {
                    obj.Ani.SetBool("Jump", true);
                    obj.Ani.SetBool("Go", false);
                    obj.Jump(obj.JumpPower[0]);
                    on = 1;
				}
                else if(on == 1 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0f)
                {
                    obj.SetState(obj.RandPattenValue());
                }
            }
        }

        public override void End(Boss_Sheep obj)
        {
            obj.Ani.SetBool("RunAway", false);
            obj.Ani.SetBool("Go", false);
            obj.Ani.SetBool("Jump", false);
            obj.JumpAttack(false);
        }
    }

    public class BeShot : State<Boss_Sheep>
    {
        float delay;
        public override void Start(Boss_Sheep obj)
        {
            // All weight is in slot 4, so after the 0.2 s stun the sheep always runs away.
            obj.SetRandPattenValue(0,0,0,0,100);
            delay = 0f;
            // The damage check is off during the stun, so Boss_Sheep ignores bullet triggers until
            // End.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
            // Range(1, 6) yields 1 to 5 and only 5 passes: a one-in-five chance of the bleat.
            if(Random.Range(1, 6) > 4) { SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_SheepLamb", obj.transform); }
        }

        public override void Update(Boss_Sheep obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f) {obj.SetState(obj.RandPattenValue());}
        }

        public override void End(Boss_Sheep obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    
    public class Death : State<Boss_Sheep>
    {
        float delay;
        public override void Start(Boss_Sheep obj)
        {
            delay = 0f;
            obj.WeekNess(false);
            // With GetActiveOn false the component is disabled at once.
            if (!obj.GetActiveOn()) { obj.enabled = false; }
            obj.SetDamageCheck(false);
            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.JumpAttack(false);
            obj.HighJumpAttack(false);
        }

        public override void Update(Boss_Sheep obj)
        {
            delay += Time.deltaTime;
            // After two seconds the fade runs only if GetActiveOn; once GetFadeOn is set the sheep
            // returns to Idle, and End restores the die flag, WeekNess and the body collider.
            if (delay > 2f)
            {
                if(obj.GetActiveOn()) { obj.FadeDie(1f); }
                if (obj.GetFadeOn()) { obj.SetState((int)SheepState.Idle); }
            }
        }
        
        public override void End(Boss_Sheep obj)
        {
            delay = 0f;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }

    Idle idle;
    JumpUp jumpUp;
    JumpDown jumpDown;
    WaitHigh waitHigh;
    HighJump highJump;
    RunAway rAway;
    BeShot beShot;
    Death death;

    /// <summary>
    /// Each state is created once and reused on every entry, which is why each Start resets its
    /// counters and timers.
    /// </summary>
    public Boss_Sheep_Action()
    {
        idle = new Idle();
        jumpUp = new JumpUp();
        jumpDown = new JumpDown();
        waitHigh = new WaitHigh();
        highJump = new HighJump();
        beShot = new BeShot();
        death = new Death();
        rAway = new RunAway();
    }

    public Idle IDLE() { return idle; }

    public JumpUp JUMPUP() { return jumpUp; }

    public JumpDown JUMPDOWN() { return jumpDown; }

    public WaitHigh WAITHIGH() { return waitHigh; }

    public HighJump HIGHJUMP() { return highJump; }

    public RunAway RUNAWAY() { return rAway; }

    public BeShot BESHOT() { return beShot; }

    public Death DEATH() { return death; }
}
