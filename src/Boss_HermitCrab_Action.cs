/*
 * Holds one reusable instance of each hermit crab state and defines them. Each state's Start loads
 * the five weights for the next random draw and resets its timer. End reverts the animator bool
 * and any hitbox, weakness or collider change. The attack states contain no shooting call; they
 * wait until the boss's bulletCount, written by CreateBullet, reaches their target before choosing
 * a new state.
 */
using UnityEngine;

public class Boss_HermitCrab_Action
{
    Idle idle;
    Move move;
    Attack_A attack_A;
    Attack_B attack_B;
    BeShot beShot;
    Death death;
    RunAway rAway;


    public Boss_HermitCrab_Action()
    {
        idle = new Idle();
        move = new Move();
        attack_A = new Attack_A();
        attack_B = new Attack_B();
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
    public Attack_A ATTACK_A()
    {
        return attack_A;
    }
    public Attack_B ATTACK_B()
    {
        return attack_B;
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

    //캐릭터 찾으면 움직이기 위한 조건값 재설정
    public class Idle : State<Boss_HermitCrab>
    {
        float delay;
        float rand;

        public override void Start(Boss_HermitCrab obj)
        {
            // Idle shows the separate idle collider, shrinks the hurt box and hides the weak
            // point, and End reverses all three.
            obj.SetCol(true);
            obj.SetBoxColSize(new Vector2(-0.01f, 0.04f), new Vector2(0.2f, 0.1f));
            obj.WeekNess(false);

            // The next state after Idle is Idle 10%, Move 40%, Attack_A 25% or Attack_B 25%.
            obj.SetRandPattenValue(10, 40, 25, 25, 0);
            obj.Ani.SetBool("Idle", true);
            delay = 0;
            // Idle lasts 2 to 5 seconds, redrawn on each entry.
            rand = Random.Range(2f, 5f);
        }


        public override void Update(Boss_HermitCrab obj)
        {
            delay += Time.deltaTime;

            if (delay > rand)
            {
                obj.SetState(obj.RandPattenValue());

                delay = 0;
            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.SetCol(false);
            obj.Ani.SetBool("Idle", false);
            obj.WeekNess(true);
            obj.SetBoxColSize(new Vector2(-0.05f, 0.01f), new Vector2(0.22f, 0.24f));
        }
    }

    //이동하는 상태
    public class Move : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {

            obj.SetRandPattenValue(10, 10, 40, 40, 0);
            obj.Ani.SetBool("Move", true);
            delay = 0;

            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);

            // Random.Range(0, 2) with int arguments yields 0 or 1, so each direction is equally
            // likely.
            obj.SetDirection(Random.Range(0, 2));
        }


        public override void Update(Boss_HermitCrab obj)
        {
            obj.Movement();

            delay += Time.deltaTime;


            // Move lasts 3 seconds, and its weights lean 80% toward an attack afterwards.
            if (delay > 3f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.Ani.SetBool("Move", false);
        }
    }

    //공격 1번 - 랜덤한 방향으로 일자로 총알 발뉴
    public class Attack_A : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {
            // A repeat of Attack_A is 25% likely and Attack_B 5%; Attack_B's weights mirror this.
            obj.SetRandPattenValue(20, 50, 25, 5, 0);

            obj.FIndEnemy();
            obj.BodyAttack(true);

            delay = 0;
            obj.Ani.SetBool("Attack_A", true);
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HermitCrabAttack", obj.transform);
        }


        public override void Update(Boss_HermitCrab obj)
        {
            // Exit waits for a bulletCount of at least 1, then a further 0.1 seconds. The timer
            // does not run before that, so without a CreateBullet call only something else, such
            // as a wall contact, changes the state.
            if (obj.bulletCount >= 1)
            {
                delay += Time.deltaTime;
                if (delay > 0.1f)
                {
                    obj.RandState();
                }

            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.Ani.SetBool("Attack_A", false);
            obj.BodyAttack(false);
        }

    }

    //공격 2번 - 캐릭터 방향으로 부체꼴 모양으로 총알 발사
    public class Attack_B : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {
            obj.SetRandPattenValue(20, 50, 5, 25, 0);
            obj.FIndEnemy();

            delay = 0;
            obj.BodyAttack(true);
            obj.Ani.SetBool("Attack_B", true);
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HermitCrabAttack", obj.transform);
        }

        public override void Update(Boss_HermitCrab obj)
        {
            // Attack_B waits for a bulletCount of at least 3, meaning CreateBullet was called with
            // num 3 or more.
            if (obj.bulletCount >= 3)
            {
                delay += Time.deltaTime;
                if (delay > 0.1f)
                {
                    obj.RandState();
                }

            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.Ani.SetBool("Attack_B", false);
            obj.BodyAttack(false);
        }

    }

    //도망가는 함수
    public class RunAway : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {
            obj.Ani.SetBool("RunAway", true);
            // RunAway leads to an attack 80% of the time after 1 second.
            obj.SetRandPattenValue(5, 15, 40, 40, 0);
            // Uses the second speed entry, unlike Move's Speed[0], and runs opposite its facing
            // with a 20% chance of turning back.
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            obj.dir = obj.transform.right * -1;

            if (Random.Range(1, 101) > 80)
            {
                obj.dir *= -1;
            }
            obj.SetDir();
            delay = 0;
        }

        public override void Update(Boss_HermitCrab obj)
        {
            obj.Movement();

            delay += Time.deltaTime;

            if (delay > 1f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.Ani.SetBool("RunAway", false);
        }
    }

    //캐릭터랑 부딪쳤을 때
    public class BeShot : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {
            // Weight 100 on slot 4 sends BeShot into RunAway after 0.2 seconds.
            obj.SetRandPattenValue(0, 0, 0, 0, 100);
            delay = 0;

            // During BeShot the contact hitbox is on and the weak point hidden, and End reverses
            // both.
            obj.BodyAttack(true);
            obj.WeekNess(false);
        }

        public override void Update(Boss_HermitCrab obj)
        {
            delay += Time.deltaTime;

            if (delay > 0.2f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            obj.BodyAttack(false);
            obj.WeekNess(true);
        }

    }

    //체력 0일 때
    public class Death : State<Boss_HermitCrab>
    {
        float delay;
        public override void Start(Boss_HermitCrab obj)
        {
            delay = 0;
            obj.WeekNess(false);
            // A boss whose GetActiveOn is false disables its own component, which stops its Update
            // and so this state's timer.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }

            obj.SetDie(false);

            obj.BCol().enabled = false;
            obj.SetDamageCheck(false);
            obj.BodyAttack(false);
        }

        public override void Update(Boss_HermitCrab obj)
        {
            delay += Time.deltaTime;
            // After 2 seconds an active boss fades over 1 second. Once GetFadeOn is true, the boss
            // re-enters Idle, and End restores the die flag and BCol().
            if (delay > 2f)
            {
                if (obj.GetActiveOn())
                {
                    obj.FadeDie(1f);
                }

                if (obj.GetFadeOn())
                {
                    obj.SetState((int)HermitCrabState.Idle);
                }
            }
        }

        public override void End(Boss_HermitCrab obj)
        {
            delay = 0;
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }


    }
}
