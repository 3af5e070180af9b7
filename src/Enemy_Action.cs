/*
 * Supplies the state objects an Enemy's state machine cycles through, one instance per enemy so
 * each state's timers are its own. It mirrors BigEnemy_Action with these differences: Wait hands
 * over to Idle on its first update, BeShot does not toggle the body, and Shoot levels the aim with
 * SetAngle when no target is held and fires EnemyBullet. Die also counts BIGTONY deaths in
 * GameInfo.
 */
using UnityEngine;

public class Enemy_Action
{
    public class BeShot : State<Enemy>
    {
        private float delay;
        public override void Start(Enemy obj)
        {
            
            // Hits are ignored while stunned; End restores damage checks.
            obj.SetDamageCheck(false);
            
            obj.Ani.Play("BeShot");
            obj.Ani.SetBool("BeShot", true);
            delay = 0;


            // The int draw gives 1 to 5, so only a 5 plays a sound: a one-in-five chance. The
            // sound suffix is 1 or 2.
            if (Random.Range(1, 6) > 4)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + Random.Range(1, 3), obj.transform);
            }
        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;

            //점프 중지
            if (obj.jumping == 0 || delay>3 )
            {
                // This equals delay > 0.3, so the stun lasts at least 0.3 s. After 3 s it ends
                // even if jumping is still nonzero.
                if (delay + 3 > 3.3f)
                {
                    obj.Ani.SetBool("BeShot", false);
                    obj.SetState((int)CurrentState.IDLE);
                    delay = 0;
                    obj.FCCol().isTrigger = false;
                }
            }
        }
        public override void End(Enemy obj)
        {
            obj.SetDamageCheck(true);
            obj.Ani.SetBool("BeShot", false);
        }
    }


    public class Wait : State<Enemy>
    {
        private float delay;
        public override void Start(Enemy obj)
        {

        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;
            // delay cannot be negative after adding deltaTime, so Wait switches to Idle and sets
            // playOn on its very first update.
            if (delay >= 0)
            {
                obj.SetState((int)CurrentState.IDLE);
                obj.playOn = true;
            }
        }
        public override void End(Enemy obj)
        {
            
        }
    }
    public class Idle : State<Enemy>
    {
        public override void Start(Enemy obj)
        {
            obj.Ani.SetBool("Run", false);
            obj.SetCurrentState((int)CurrentState.IDLE);
        }
        public override void Update(Enemy obj)
        {
            // Kind 1 starts running at once; other kinds wait in Idle for a target or a hit.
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
        public override void End(Enemy obj)
        {

        }
    }
    public class Run : State<Enemy>
    {
        private Vector3 dir;
        public override void Start(Enemy obj)
        {
            obj.SetCurrentState((int)CurrentState.RUN);
            obj.Ani.SetBool("Run", true);
        }
        public override void Update(Enemy obj)
        {
            // The state changes to Shoot here, but Patrol and Movement still run for the rest of
            // this frame.
            if (obj.TargetOn() || obj.hitMe)//타겟이 있다면
            {
                obj.SetState((int)CurrentState.SHOOT);
            }

            obj.Patrol();
            obj.Movement();
        }
        public override void End(Enemy obj)
        {
            obj.Ani.SetBool("Run", false);
        }
    }
    public class Shoot : State<Enemy>
    {
        private float delay;
        private Vector3 dir;

        private Vector3 _dir;

        public override void Start(Enemy obj)
        {

            // Requires charObj on entry, since the starting facing is aimed at it.
            _dir = (obj.charObj.transform.position - obj.transform.position).normalized;
            obj.SetSelfDirAni(_dir);

            obj.SetCurrentState((int)CurrentState.SHOOT);
        }
        public override void Update(Enemy obj)
        {
            if (obj.TargetOn())//타겟이 있다면
            {
                obj.AngleCheck();
                obj.FIndEnemy(obj.charLayer);
            }
            else
            {
                // Without a target, the aim is reset with SetAngle and the gun is set to 0.
                obj.SetAngle();
                obj.SetGun(0);
            }

            obj.Movement();
            obj.ReSetBestAttackPosition();

            if (obj.GetDir() == Vector3.zero && obj.Ani.GetBool("Run"))
            {
                obj.Ani.SetBool("Run", false);
            }
            else if (obj.GetDir() != Vector3.zero && obj.Ani.GetBool("Run") == false)
            {
                obj.Ani.SetBool("Run", true);
            }



            // Idle is chosen only if there is no target and the remembered charObj is inactive.
            if (!obj.TargetOn() && !obj.charObj.gameObject.activeInHierarchy)
            {
                obj.SetState((int)CurrentState.IDLE);
                
            }
            else if (dir.x != obj.GetDir().x)
            {
                obj.SetDirAni();
                dir = obj.GetDir();
            }

            // Flips toward the target when it lies on the other side from transform.right.
            if ((obj.TargetDir().x > 0 && obj.transform.right.x < 0) || (obj.TargetDir().x < 0 && obj.transform.right.x > 0))
            {
                obj.SetSelfDirAni(obj.TargetDir());
            }

            // The timer is neither advanced nor reset while out of range or out of bullets. For
            // example, with attackSpeed 1 and 0.7 s stored, the shot comes 0.3 s into the next
            // valid stretch.
            if (obj.TargetDis() && obj.GetBulletCount() > 0)
            {
                delay += Time.deltaTime;
                if (delay > obj.Data.attackSpeed)
                {
                    obj.CreateBullet("EnemyBullet");
                    delay = 0;
                }
            }
        }
        public override void End(Enemy obj)
        {
            obj.Ani.SetBool("Run", false);
            obj.SetGun(0);
        }
    }
    public class Die : State<Enemy>
    {
        private float delay;
        public override void Start(Enemy obj)
        {
            delay = 0;
            obj.Ani.SetBool("Run", false);
            obj.Life.SetActive(false);

            obj.GetMoney();
            obj.SetDamageCheck(false);

            SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + Random.Range(1, 3), obj.transform);

            // Only BIGTONY deaths raise enemyDieCount.
            if (obj.CharacterType == CharacterType.BIGTONY)
            {
                Singleton<GameInfo>._instence.enemyDieCount += 1;
            }
        }
        public override void Update(Enemy obj)
        {
            if (obj.GetDie())
            {
                delay += Time.deltaTime;

                // Once 2 s have passed, FadeDie(0.3f) is repeated every frame.
                if (delay > 2)
                {
                    obj.FadeDie(0.3f);
                }
            }
        }
        public override void End(Enemy obj)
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
    /// The states live as long as this holder, so their fields carry over between entries.
    /// </summary>
    public Enemy_Action()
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
