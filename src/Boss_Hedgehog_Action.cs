/*
 * Holds one reusable instance of each hedgehog boss state and defines those states. Every state's
 * Start resets its timer and loads the weights that decide which state RandState picks next, so
 * the weights set on entry shape the whole behaviour graph. End undoes the animator flags,
 * weakness and collider changes made in Start. Because the instances are shared across entries, a
 * state must reinitialise its fields in Start rather than rely on earlier values.
 */
using UnityEngine;


public class Boss_Hedgehog_Action {

    Idle idle;
    Move move;
    Attack attack;
    Stand stand;
    RunAway rAway;
    Attack2 attack2;
    BeShot beShot;
    Death death;

    public Boss_Hedgehog_Action()
    {
        idle = new Idle();
        move = new Move();
        attack = new Attack();
        stand = new Stand();
        beShot = new BeShot();
        death = new Death();
        rAway = new RunAway();
        attack2 = new Attack2();
    }

    public Idle IDLE() {
        return idle;
    }

    public Move MOVE() {
        return move;
    }

    public Attack ATTACK()
    {
        return attack;
    }

    public Stand STAND()
    {
        return stand;
    }

    public RunAway RUNAWAY()
    {
        return rAway;
    }

    public Attack2 ATTACK2()
    {
        return attack2;
    }

    public BeShot BESHOT()
    {
        return beShot;
    }

    public Death DEATH()
    {
        return death;
    }


    //애니매이션 IDLE 일때 아무것도 하지 않음
    public class Idle : State<Boss_Hedgehog>
    {
        float delay;
        float rand;

        public override void Start(Boss_Hedgehog obj)
        {
            // From Idle, the next state is Move 50%, Attack 20% or Stand 30%.
            obj.SetRandPattenValue(0, 50, 20, 30, 0, 0);
            obj.Ani.SetBool("Idle", true);
            delay = 0;
            // Idle lasts a random 1 to 2 seconds, redrawn on each entry.
            rand = Random.Range(1f, 2f);
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;

            if(delay > rand)
            {
                obj.RandState();
                delay = 0;
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("Idle", false);
        }
    }

    //캐릭터 쪽으로 다가가는 함수
    public class Move : State<Boss_Hedgehog>
    {
        Vector3 targetPosition;
        float delay;

        public override void Start(Boss_Hedgehog obj)
        {
            obj.SetRandPattenValue(20, 30, 20, 30, 0, 0);
            obj.Ani.SetBool("Move", true);
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);

            obj.FIndEnemy();

            // Random.Range(1, 101) yields 1 to 100, so values 81 to 100 give a 20% chance of
            // reversing the current direction.
            if(Random.Range(1, 101) > 80)//뒤로 가는 상태임
            {
                obj.dir *= -1;
                obj.SetDir();
            }

            // Only the player's position at entry is kept. TargetDis compares x against this
            // snapshot, not against the player's current spot.
            targetPosition = obj.charObj.position;

            delay = 0;
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;
            obj.Movement();


            // Move ends on coming within 0.1 units in x of the snapshot, or after 5 seconds,
            // whichever comes first.
            if(TargetDis(obj) < 0.1f || delay > 5f)
            {
                obj.RandState();
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("Move", false);
        }

        public float TargetDis(Boss_Hedgehog obj)
        {
            return Mathf.Abs(targetPosition.x - obj.transform.position.x);
        }
    }


    //공격 함수
    public class Attack : State<Boss_Hedgehog>
    {
        float delay;
        public override void Start(Boss_Hedgehog obj)
        {
            // Attack's own weight is 0, so two volleys never follow each other directly.
            obj.SetRandPattenValue(20, 50, 0, 30, 0, 0);
            obj.Ani.SetBool("Attack", true);
            delay = 0;
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;
            if(delay > 1f)
            {
                // After one second, a volley of five needles with indices 0 to 4 is fired at speed
                // 120, then a new state is chosen.
                for (int i = 0; i < 5; i++)
                {
                    obj.CreateBullet(i, 120);
                }

                obj.RandState();
                delay = 0;
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("Attack", false);
        }
    }

    //잠시 머물다가 상태변경 하는함수
    public class Stand : State<Boss_Hedgehog>
    {
        float delay;

        public override void Start(Boss_Hedgehog obj)
        {
            // Stand favours Attack2 at 60%, with Move and Attack at 20% each.
            obj.SetRandPattenValue(0, 20, 20, 0, 0, 60);
            obj.Ani.SetBool("Stand", true);
            delay = 0;
            // While standing, the weak point is exposed and both the hurt box and contact box are
            // enlarged. End restores the normal sizes.
            obj.WeekNess(true);
            obj.SetBoxColSize(new Vector2(-0.01f, -0.02f), new Vector2(0.19f, 0.25f));
            obj.SetBodyBoxCol(new Vector2(-0.02f, 0f), new Vector2(0.23f, 0.29f));
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;
            
            if(delay > 2f)
            {
                obj.RandState();
                delay = 0;
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.SetBoxColSize(new Vector2(0, -0.05f), new Vector2(0.23f, 0.19f));
            obj.SetBodyBoxCol(new Vector2(0f, -0.03f), new Vector2(0.24f, 0.24f));
            obj.Ani.SetBool("Stand", false);
            obj.WeekNess(false);
        }
    }

    //도망가는 함수
    public class RunAway : State<Boss_Hedgehog>
    {
        float delay;
        public override void Start(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("RunAway", true);
            // Weight 100 on slot 0 makes every draw Idle, so RunAway always returns to Idle after
            // 1.5 seconds.
            obj.SetRandPattenValue(100, 0, 0, 0, 0, 0);
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            // Runs opposite the facing direction, with a 20% chance of flipping back.
            obj.dir = obj.transform.right * -1;

            if(Random.Range(1,101) > 80)
            {
                obj.dir *= -1;
            }
            obj.SetDir();
            delay = 0;
        }

        public override void Update(Boss_Hedgehog obj)
        {
            obj.Movement();

            delay += Time.deltaTime;

            if(delay > 1.5f)
            {
                obj.SetState(obj.RandPattenValue());
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("RunAway", false);
            // Leaving RunAway re-enables damage and exposes the weak point, reversing what BeShot
            // turned off.
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }

    //전방위 공격하는 함수
    public class Attack2 : State<Boss_Hedgehog>
    {
        float delay;
        bool attackOn;
        float angleBullet;
        public override void Start(Boss_Hedgehog obj)
        {
            // Like RunAway, Attack2 always returns to Idle.
            obj.SetRandPattenValue(100, 0, 0, 0, 0, 0);

            obj.FIndEnemy();
            obj.Ani.SetBool("Attack", true);
            delay = 0;
            // attackOn limits the state to one shot per entry: it fires once delay passes 0.1
            // seconds and leaves once it passes 0.5 seconds.
            attackOn = true;
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;
            if(delay > 0.1f)
            {
                if(attackOn)
                {
                    // Atan of dy/dx gives the aim in degrees within -90 to 90; a player 2 right
                    // and 2 up gives 45. When the boss is turned 180 degrees about y, the sign
                    // flips, so 45 becomes -45.
                    angleBullet = Mathf.Atan((obj.charObj.position - obj.transform.position).y / (obj.charObj.position - obj.transform.position).x) * Mathf.Rad2Deg;
                    if(obj.transform.eulerAngles.y == 180)
                    {
                        angleBullet *= -1;
                    }

                    obj.CreateBullet2(160, angleBullet);
                    attackOn = false;
                }
                if(delay > 0.5f)
                {
                    obj.RandState();

                }
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.Ani.SetBool("Attack", false);
        }
    }

    //총알에 맞을시 동작
    public class BeShot : State<Boss_Hedgehog>
    {
        float delay;
        public override void Start(Boss_Hedgehog obj)
        {
            // BeShot always continues into RunAway after 0.2 seconds.
            obj.SetRandPattenValue(0, 0, 0, 0, 100, 0);
            delay = 0;

            // While in BeShot, OnTriggerEnter2D ignores bullets because damage checking is off.
            // End turns it and the weak point back on.
            obj.SetDamageCheck(false);
            obj.WeekNess(false);
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;

            if(delay > 0.2f)
            {
                obj.RandState();
            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            obj.SetDamageCheck(true);
            obj.WeekNess(true);
        }
    }

    //사라짐
    public class Death : State<Boss_Hedgehog>
    {
        float delay;
        public override void Start(Boss_Hedgehog obj)
        {
            delay = 0;

            obj.WeekNess(false);

            // A boss whose GetActiveOn is false also disables its own component, which stops
            // Update and so this state's timer.
            if (!obj.GetActiveOn())
            {
                obj.enabled = false;
            }

            obj.SetDamageCheck(false);

            // Contact damage and BCol() are switched off during Death, and End re-enables BCol().
            obj.BodyAttack(false);

            obj.SetDie(false);
            obj.BCol().enabled = false;

            obj.ResetColor();
        }

        public override void Update(Boss_Hedgehog obj)
        {
            delay += Time.deltaTime;
            if (delay > 2f)
            {
                // After 2 seconds an active boss fades over 1 second. Once GetFadeOn is true, the
                // boss re-enters Idle, and End restores the die flag and collider.
                if(obj.GetActiveOn())
                {
                    obj.FadeDie(1f);
                }

                if(obj.GetFadeOn())
                {
                    obj.SetState((int)HedgehogState.Idle);
                }

            }
        }

        public override void End(Boss_Hedgehog obj)
        {
            delay = 0;
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }


    }

}
