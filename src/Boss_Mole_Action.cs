/*
 * Holds one instance of each mole state, and those states run as a loop. BeforeAppear waits 0.6 s,
 * Appear stays hittable with the body hitbox on for 2 s, LookingAround waits on the around
 * counter, Leave lasts 1 s, and Move travels for 0.5–1 s before BeforeAppear comes round again.
 * BeShot interrupts for 0.2 s and hands over to Leave, and Death holds for 2 s before fading. The
 * instances are reused on every visit, so each Start resets its own timer and also stores its
 * successor for Boss_Mole.RandState.
 */
using UnityEngine;

public class Boss_Mole_Action
{
    private BeforeAppear beforeAppear;
    private Appear appear;
    private Leave leave;
    private Move move;
    private Death death;
    private BeShot beShot;
    private LookingAround around;


    /// <summary>
    /// Built once per boss. The same state objects go to ChangeState on every visit, so their
    /// fields carry over unless Start resets them.
    /// </summary>
    public Boss_Mole_Action()
    {
        beforeAppear = new BeforeAppear();
        appear = new Appear();
        leave = new Leave();
        move = new Move();
        death = new Death();
        beShot = new BeShot();
        around = new LookingAround();
    }

    public BeforeAppear BEFOREAPPEAR()
    {
        return beforeAppear;
    }
    
    public Appear APPEAR()
    {
        return appear;
    }
    
    public Leave LEAVE()
    {
        return leave;
    }
    
    public Move MOVE()
    {
        return move;
    }
    
    public Death DEATH()
    {
        return death;
    }
    
    public BeShot BESHOT()
    {
        return beShot;
    }
    
    public LookingAround AROUND()
    {
        return around;
    }

    public class BeforeAppear : State<Boss_Mole>
    {
        private float delay;
        public override void Start(Boss_Mole obj)
        {
            obj.SetDamageCheck(false);
            obj.SetNextState((int)MoleState.Appear);
            obj.Ani.SetBool("BeforeAppear",true);
            delay = 0;
        }

        public override void Update(Boss_Mole obj)
        {
            delay += Time.deltaTime;
            // Fires 0.6 s after entry. The state is left through SetState, which runs the mole's
            // own index switch.
            if (delay > 0.6f)
            {
                obj.SetState((int)MoleState.Appear);
            }
        }

        public override void End(Boss_Mole obj)
        {
            obj.Ani.SetBool("BeforeAppear",false);
        }
    }
    
    public class Appear : State<Boss_Mole>
    {
        private float delay;
        public override void Start(Boss_Mole obj)
        {
            obj.SetDamageCheck(true);
            obj.BodyAttack(true);
            obj.SetNextState((int)MoleState.LookingAround);
            obj.Ani.SetBool("Appear",true);
            delay = 0;
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_MoleAppear",obj.transform);
        }

        public override void Update(Boss_Mole obj)
        {
            delay += Time.deltaTime;
            
            if (delay > 2f)
            {
                obj.SetState((int)MoleState.LookingAround);
            }
        }

        public override void End(Boss_Mole obj)
        {
            obj.Ani.SetBool("Appear",false);
            obj.BodyAttack(false);
        }
    }
    
    public class LookingAround : State<Boss_Mole>
    {
        private int count;
        public override void Start(Boss_Mole obj)
        {
            obj.Ani.SetBool("Around", true);
            obj.SetNextState((int)MoleState.Leave);
            // Integer Random.Range excludes the upper bound, so count is 3 or 4.
            count = Random.Range(3, 5);
        }

        public override void Update(Boss_Mole obj)
        {
            // Leaves only once aroundCount reaches count; this state's Update never raises
            // aroundCount itself.
            if (count <= obj.GetAroundCount())
            {
                obj.SetState((int)MoleState.Leave);
            }
        }

        public override void End(Boss_Mole obj)
        {
            // The accumulated count goes to SetDirection before it is cleared. Swapping these two
            // lines would always pass 0.
            obj.SetDirection(obj.GetAroundCount());
            obj.SetAroudCount(-obj.GetAroundCount());
            obj.Ani.SetBool("Around", false);
        }
    }
    
    public class Leave : State<Boss_Mole>
    {
        private float delay;
        public override void Start(Boss_Mole obj)
        {
            obj.SetDamageCheck(false);
            obj.Ani.SetBool("Leave",true);
            delay = 0;
            obj.SetNextState((int)MoleState.Move);
        }

        public override void Update(Boss_Mole obj)
        {
            delay += Time.deltaTime;
            if (delay > 1f)
            {
                obj.SetState((int)MoleState.Move);
            }
        }

        public override void End(Boss_Mole obj)
        {
            obj.Ani.SetBool("Leave",false);
        }
    }
    
    public class Move : State<Boss_Mole>
    {
        private float delay;
        private float waitDelay;

        private AudioSource audioSource;
        
        private float soundTime;
        private float time;
        public override void Start(Boss_Mole obj)
        {
            obj.SetDamageCheck(false);
            obj.Ani.SetBool("Move",true);
            // Travel time for this visit, a float between 0.5 and 1 s.
            waitDelay = Random.Range(0.5f, 1f);
            // Both speed arguments take Speed[0] truncated to int.
            obj.SetMoveSpeed((int)obj.Speed[0],(int)obj.Speed[0]);
            delay = 0;
            obj.SetNextState((int)MoleState.BeforeAppear);
            obj.FIndEnemy();

            // Range(1, 101) yields 1–100, so the values 81–100 give a 20% chance to reverse
            // direction.
            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
                obj.SetDir();
            }
       
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_MoleMove",obj.transform.position,obj.transform);
            soundTime = audioSource.clip.length;
            time = 0;
        }

        public override void Update(Boss_Mole obj)
        {
            time += Time.deltaTime;
            // Once the clip length has elapsed, a new source is requested and replaces the
            // reference, so End stops only the most recent one.
            if (time > soundTime)
            {
                audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_MoleMove",obj.transform.position,obj.transform);
                time = 0;
            }
            obj.Movement();
            
            delay += Time.deltaTime;
            if (delay > waitDelay)
            {
                obj.SetState((int)MoleState.BeforeAppear);
            }
        }

        public override void End(Boss_Mole obj)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
            obj.Ani.SetBool("Move",false);
        }
    }
    
    public class BeShot : State<Boss_Mole>
    {
        private float delay;

        public override void Start(Boss_Mole obj)
        {
            delay = 0;
            // The weak point is hidden for the 0.2 s hit reaction and restored in End.
            obj.WeekNess(false);
            obj.SetNextState((int)MoleState.Leave);
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_MoleBeShot",obj.transform);

        }

        public override void Update(Boss_Mole obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f)
            {
                obj.SetState((int)MoleState.Leave);
            }
        }

        public override void End(Boss_Mole obj)
        {
            obj.WeekNess(true);
        }
    }
    
    public class Death : State<Boss_Mole>
    {
        private float delay;
        public override void Start(Boss_Mole obj)
        {
            delay = 0;
            obj.WeekNess(false);
            // When GetActiveOn is false the component disables itself. Unity then stops calling
            // its Update, so the machine stays in Death.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }

            obj.SetDamageCheck(false);
            obj.BCol().enabled = false;
            obj.SetDie(false);
            obj.BodyAttack(false);
        }

        public override void Update(Boss_Mole obj)
        {
            delay += Time.deltaTime;
            // After 2 s an active boss fades, and once GetFadeOn is true the loop restarts at
            // BeforeAppear, whose Start turns damage off again.
            if (delay > 2f)
            {
                if (obj.GetActiveOn())
                {
                    obj.FadeDie();
                }
                if (obj.GetFadeOn())
                {
                    obj.SetState((int)MoleState.BeforeAppear);
                }
            }
        }

        public override void End(Boss_Mole obj)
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
