/*
 * Holds the six state objects a BigEnemy's state machine switches between: Wait, Idle, Run, Shoot,
 * BeShot and Die. Each BigEnemy builds its own instance, so timers such as delay belong to one
 * enemy and persist across re-entries. Wait hands over to Idle. Idle goes to Run for kind 1, or to
 * Shoot once a target or hit appears. Shoot returns to Idle when the target is lost and its object
 * is inactive, and BeShot returns to Idle after recovering. Die pays out the money and fades the
 * body.
 */
using UnityEngine;

public class BigEnemy_Action
{
    public class BeShot : State<BigEnemy>
    {
        private float delay;
        public override void Start(BigEnemy obj)
        {

            // Further hits are ignored until End turns damage checks back on.
            obj.SetDamageCheck(false);
            
            obj.Ani.Play("BeShot");
            obj.Ani.SetBool("BeShot", true);
            delay = 0;

            // The body is switched off while stunned and is only switched back on when recovery in
            // Update succeeds.
            obj.BodyOn(false);

            // With int arguments the upper bound is excluded, so 1 to 5 is drawn and only 5
            // passes: a one-in-five chance of a hurt sound. The second draw gives 1 or 2.
            if (Random.Range(1, 6) > 4)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + Random.Range(1, 3), obj.transform);
            }
        }

        public override void Update(BigEnemy obj)
        {
            delay += Time.deltaTime;
            

            //점프 중지
            if (obj.jumping == 0 || delay > 3)
            {
                // delay + 3 > 3.3 is the same as delay > 0.3, so recovery waits at least 0.3 s
                // even if jumping is already 0. For example, if the unit lands at 0.1 s, it
                // returns to Idle on the first frame past 0.3 s.
                if (delay + 3 > 3.3f)
                {
                    obj.Ani.SetBool("BeShot", false);
                    // Leaving through SetState runs End, which re-enables damage checks.
                    obj.SetState((int)CurrentState.IDLE);
                    delay = 0;
                    obj.FCCol().isTrigger = false;

                    obj.BodyOn(true);
                }
            }
        }
        public override void End(BigEnemy obj)
        {
            obj.SetDamageCheck(true);
            obj.Ani.SetBool("BeShot", false);
        }
    }


    public class Wait : State<BigEnemy>
    {
        private float delay;
        public override void Start(BigEnemy obj)
        {

        }

        public override void Update(BigEnemy obj)
        {
            delay += Time.deltaTime;
            // BigEnemy waits 2 seconds before acting; delay is reset as it ends, since SetEnemy
            // re-enters this shared state without calling Start.
            if (delay> 2)
            {
                obj.SetState((int)CurrentState.IDLE);
                obj.playOn = true;
                delay = 0;
            }
        }
        public override void End(BigEnemy obj)
        {
            
        }
    }
    public class Idle : State<BigEnemy>
    {
        public override void Start(BigEnemy obj)
        {
            obj.Ani.SetBool("Run", false);
            obj.SetCurrentState((int)CurrentState.IDLE);
        }
        public override void Update(BigEnemy obj)
        {
            // Kind 1 patrols by running; any other kind stands still until it has a target or is
            // hit.
            if (obj.kind == 1)
            {
                obj.SetState((int)CurrentState.RUN);
            }
            else
            {
                if (obj.TargetOn() || obj.hitMe)//타겟이 있다면
                {
                    obj.SetState((int)CurrentState.SHOOT);
                }
            }
        }
        public override void End(BigEnemy obj)
        {

        }
    }
    public class Run : State<BigEnemy>
    {
        private Vector3 dir;
        public override void Start(BigEnemy obj)
        {
            obj.SetCurrentState((int)CurrentState.RUN);
            obj.Ani.SetBool("Run", true);
        }
        public override void Update(BigEnemy obj)
        {
            // The switch happens before Patrol and Movement, so those still run once more on the
            // switching frame.
            if (obj.TargetOn() || obj.hitMe)//타겟이 있다면
            {
                obj.SetState((int)CurrentState.SHOOT);
            }

            obj.Patrol();
            obj.Movement();
        }
        public override void End(BigEnemy obj)
        {
            obj.Ani.SetBool("Run", false);
        }
    }
    public class Shoot : State<BigEnemy>
    {
        private float delay;
        private Vector3 dir;

        private Vector3 _dir;

        public override void Start(BigEnemy obj)
        {

            // charObj must be set on entry, because the initial facing is taken from the direction
            // to it.
            _dir = (obj.charObj.transform.position - obj.transform.position).normalized;
            obj.SetSelfDirAni(_dir);

            obj.SetCurrentState((int)CurrentState.SHOOT);
        }
        public override void Update(BigEnemy obj)
        {
            if (obj.TargetOn())//타겟이 있다면
            {
                obj.AngleCheck();
                obj.FIndEnemy(obj.charLayer);
            }
            else
            {
                obj.SetGun(0);
            }

            obj.Movement();
            obj.ReSetBestAttackPosition();

            // The Run animation flag follows whether Movement left dir nonzero.
            if (obj.GetDir() == Vector3.zero && obj.Ani.GetBool("Run"))
            {
                obj.Ani.SetBool("Run", false);
            }
            else if (obj.GetDir() != Vector3.zero && obj.Ani.GetBool("Run") == false)
            {
                obj.Ani.SetBool("Run", true);
            }



            // Returns to Idle only when there is no target and the last target object is inactive
            // in the hierarchy.
            if (!obj.TargetOn() && !obj.charObj.gameObject.activeInHierarchy)
            {
                obj.SetState((int)CurrentState.IDLE);
            }
            else if (dir.x != obj.GetDir().x)
            {
                obj.SetDirAni();
                dir = obj.GetDir();
            }


            // Turns to face the target whenever TargetDir and transform.right point to opposite
            // sides on x.
            if ((obj.TargetDir().x > 0 && obj.transform.right.x < 0) || (obj.TargetDir().x < 0 && obj.transform.right.x > 0))
            {
                obj.SetSelfDirAni(obj.TargetDir());
            }

            // The fire timer advances only while the target is in range and bullets remain, and it
            // is not reset otherwise. For example, with attackSpeed 0.5 and 0.4 s already stored,
            // the next shot comes about 0.1 s after both conditions hold again.
            if (obj.TargetDis() && obj.GetBulletCount() > 0)
            {
                delay += Time.deltaTime;
                if (delay > obj.Data.attackSpeed)
                {
                    obj.CreateBullet("BigEnemyBullet");
                    delay = 0;
                }
            }
        }
        public override void End(BigEnemy obj)
        {
            obj.Ani.SetBool("Run", false);
            obj.SetGun(0);
        }
    }
    public class Die : State<BigEnemy>
    {
        private float delay;
        public override void Start(BigEnemy obj)
        {
            delay = 0;
            obj.Ani.SetBool("Run", false);
            obj.Life.SetActive(false);

            // Pays out the stored money as soon as death starts, before the fade.
            obj.GetMoney();
            obj.SetDamageCheck(false);

            SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + Random.Range(1, 3), obj.transform);
        }
        public override void Update(BigEnemy obj)
        {
            if (obj.GetDie())
            {
                delay += Time.deltaTime;

                // After 2 s dead, FadeDie(0.3f) is called on every frame that follows.
                if (delay > 2)
                {
                    obj.FadeDie(0.3f);
                }
            }
        }
        public override void End(BigEnemy obj)
        {
            delay = 0;
        }
    }

    private Wait wait;
    private Idle idle;
    private Run run;
    private Shoot shoot;
    private Die die;
    private BeShot beShot;

    /// <summary>
    /// Each state is created once and reused on every entry, keeping its fields between entries.
    /// </summary>
    public BigEnemy_Action()
    {
        idle = new Idle();
        run = new Run();
        shoot = new Shoot();
        die = new Die();
        wait = new Wait();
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
    public Wait WAIT()
    {
        return wait;
    }

    public BeShot BESHOT()
    {
        return beShot;
    }
}
