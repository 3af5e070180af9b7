/*
 * Holds one reused instance of each rabbit state. Idle, Spasticity and the jump states end on a
 * timer or a landing and call SetState with RandPattenValue, so each Start's weights decide what
 * may follow. Idle leads to either jump, the jumps mostly lead to Spasticity, and BeShot always
 * leads to RunAway. The jump states share a three-step on counter: at 0 they jump from the ground,
 * at 1 they wait for the fall, and at 2 they wait for a landing at zero vertical speed. That
 * landing is registered by Boss_Rabbit's collision handler, which resets jumping.
 */
using UnityEngine;

public class Boss_Rabbit_Action
{
    
    private Idle idle;
    private HighJump highJump;
    private LowJump lowJump;
    private BeShot beShot;
    private Death death;
    private Spasticity spasticity;
    private RunAway rAway;

    public Boss_Rabbit_Action()
    {
        idle = new Idle();
        highJump = new HighJump();
        lowJump = new LowJump();
        beShot = new BeShot();
        death = new Death();
        spasticity = new Spasticity();
        rAway = new RunAway();
    }

    public Idle IDLE()
    {
        return idle;
    }
    
    public HighJump HIGHJUMP()
    {
        return highJump;
    }
    
    public LowJump LOWJUMP()
    {
        return lowJump;
    }
    
    public BeShot BESHOT()
    {
        return beShot;
    }

    public Spasticity SPASTICITY()
    {
        return spasticity;
    }
    
    public Death DEATH()
    {
        return death;
    }

    public RunAway RUNAWAY()
    {
        return rAway;
    }

    public class Idle : State<Boss_Rabbit>
    {
        private float delay;
        private float waitDelay;
        public override void Start(Boss_Rabbit obj)
        {
            // Half high jump, half low jump; idle, spasticity and run away cannot follow.
            obj.SetRandPattenValue(0,50,50,0,0);
            obj.Ani.SetBool("Idle",true);
            delay = 0;
            // Random float wait between 0.5 and 1.5 s before the draw.
            waitDelay = Random.Range(0.5f, 1.5f);
        }

        public override void Update(Boss_Rabbit obj)
        {
            delay += Time.deltaTime;
            if (delay > waitDelay)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("Idle",false);
        }
    }
    
    public class Spasticity : State<Boss_Rabbit>
    {
        private float delay;
        public override void Start(Boss_Rabbit obj)
        {
            // After 0.5 s the draw gives 10% idle, 45% high jump and 45% low jump.
            obj.SetRandPattenValue(10,45,45,0,0);
            obj.Ani.SetBool("Spasticity",true);
            delay = 0;
        }

        public override void Update(Boss_Rabbit obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.5f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("Spasticity",false);
        }
    }
    
    public class HighJump : State<Boss_Rabbit>
    {
        private int on;
        
        public override void Start(Boss_Rabbit obj)
        {
            // Out of 100: 10 high jump, 10 low jump, 80 spasticity.
            obj.SetRandPattenValue(0,10,10,80,0);
            obj.Ani.SetBool("HighJump",true);
            obj.FIndEnemy();
            // Values 81–100 out of 1–100 give a 20% chance to reverse direction.
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);

            on = 0;
            obj.JumpAttack(true);
        }

        public override void Update(Boss_Rabbit obj)
        {
            // While airborne, FCol is re-enabled once vertical speed turns negative, and Movement
            // runs every frame.
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0)
                {
                    if (!obj.FCol().enabled)
                    {
                        obj.FCol().enabled = true;
                    }
                }
                
                obj.Movement();
            }

            // Setting step 1 stops this branch from jumping again on later frames.
            if (obj.jumping == 0 && on == 0)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_RabbitJump",obj.transform);
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if (obj.Rigid2D.velocity.y < 0 && on == 1)
            {
                obj.Ani.SetBool("JumpDown", true);
                on = 2;
            }
            else if(on == 2 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("JumpDown",false);
            obj.Ani.SetBool("HighJump",false);
            obj.Ani.SetBool("End",false);
            // Turns the hitbox off whenever the state is left, including through BeShot or Death.
            obj.JumpAttack(false);
        }
    }
    
    public class LowJump : State<Boss_Rabbit>
    {
        private int on;
        
        public override void Start(Boss_Rabbit obj)
        {
            obj.SetRandPattenValue(0,10,10,80,0);
            obj.Ani.SetBool("LowJump",true);
            obj.FIndEnemy();
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }
            // Uses the second speed and the second jump power, where HighJump uses the first of
            // each.
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            
            on = 0;
            obj.JumpAttack(true);
        }

        public override void Update(Boss_Rabbit obj)
        {
            if (obj.jumping > 0)
            {
                obj.Movement();
            }

            if (obj.jumping == 0 && on == 0)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_RabbitJump",obj.transform);
                obj.Jump(obj.JumpPower[1]);
                on = 1;
            }
            else if (obj.Rigid2D.velocity.y < -1 && on == 1)
            {
                obj.Ani.SetBool("JumpDown", true);
                on = 2;
            }
            else if(on == 2 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("JumpDown",false);
            obj.Ani.SetBool("LowJump",false);
            obj.Ani.SetBool("End",false);
            obj.JumpAttack(false);
        }
    }
    
    public class RunAway : State<Boss_Rabbit>
    {
        private int on;
        
        public override void Start(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("RunAway",true);
            obj.SetRandPattenValue(10,45,45,0,0);
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            
            // Heads away from the current facing by negating transform.right; the 20% roll turns
            // it back.
            obj.dir = obj.transform.right * -1;
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
            }

            obj.SetDir();
            
            on = 0;
            // Clearing jumping lets the first Update jump at once.
            obj.jumping = 0;
        }

        public override void Update(Boss_Rabbit obj)
        {
            if (obj.jumping > 0)
            {
                if (obj.Rigid2D.velocity.y < 0)
                {
                    if (!obj.FCol().enabled)
                    {
                        obj.FCol().enabled = true;
                    }
                }
                obj.Movement();
            }

            if (obj.jumping == 0 && on == 0)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_RabbitJump",obj.transform);
                // Jumps with the first jump power, the same height as HighJump.
                obj.Jump(obj.JumpPower[0]);
                on = 1;
            }
            else if (obj.Rigid2D.velocity.y < 0 && on == 1)
            {
                obj.Ani.SetBool("JumpDown", true);
                on = 2;
            }
            else if(on == 2 && obj.jumping == 0 && obj.Rigid2D.velocity.y == 0)
            {
                obj.Ani.SetBool("End", true);
                obj.Ani.Play("JumpEnd");
                // The next state comes from RunAway's own weights: 10% idle, 45% for each jump.
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.Ani.SetBool("RunAway",false);
            obj.Ani.SetBool("JumpDown",false);
            obj.Ani.SetBool("LowJump",false);
            obj.Ani.SetBool("End",false);
        }
    }
    
    public class BeShot : State<Boss_Rabbit>
    {
        private float delay;

        public override void Start(Boss_Rabbit obj)
        {
            // All weight is on run away, so the 0.2 s reaction always hands over to RunAway.
            obj.SetRandPattenValue(0,0,0,0,100);
            delay = 0;
            // Damage is off for the reaction and comes back on in End, along with the weak point.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }

        public override void Update(Boss_Rabbit obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }
    
    public class Death : State<Boss_Rabbit>
    {
        private float delay;
        public override void Start(Boss_Rabbit obj)
        {
            delay = 0;
            obj.WeekNess(false);
            // If GetActiveOn is false the component disables itself, Unity stops its Update, and
            // the boss stays in Death.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }
            obj.SetDamageCheck(false);
            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.JumpAttack(false);
            
        }

        public override void Update(Boss_Rabbit obj)
        {
            delay += Time.deltaTime;
            // After 2 s an active boss fades, and once GetFadeOn is true it restarts in Idle.
            if (delay > 2f)
            {
                if (obj.GetActiveOn())
                {
                    obj.FadeDie();
                }
                if (obj.GetFadeOn())
                {
                    obj.SetState((int)RabbitState.Idle);
                }
            }
        }

        public override void End(Boss_Rabbit obj)
        {
            // Undoes Start: the weak point, the die flag and the body collider are switched back
            // on.
            delay = 0;
            obj.WeekNess(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }
}
