/*
 * Holds the two states of the jumping enemy's state machine. Run advances the jump arc and, once
 * the jump ends, hands over to Shoot. Shoot turns the enemy round and, after a one second pause,
 * walks it off screen.
 */
using UnityEngine;

public class MiniBoss_Action
{
    Run run;

    Shoot shoot;

    public MiniBoss_Action()
    {
        run = new Run();
        shoot = new Shoot();
    }

    public Run RUN()
    {
        return run;
    }

    public Shoot SHOOT()
    {
        return shoot;
    }

    public class Run : State<MiniBoss>
    {
        Vector3 dir;

        float count;

        float delay;
        public override void Start(MiniBoss obj)
        {
            obj.SetPosition();
        }

        public override void Update(MiniBoss obj)
        {
            if (obj.GetJumpCheck())
            {
                obj.Jumping();
            }
            else if (!obj.GetJumpCheck())
            {
                
                // Reached on the first update after the jump ends, whether by foothold or by
                // timeout.
                obj.ChangeState(1);
            }
        }

        public override void End(MiniBoss obj)
        {
        }
    }


    public class Shoot : State<MiniBoss>
    {
        float delay;
        public override void Start(MiniBoss obj)
        {
            obj.ChangeDir();
            delay = 0f;
        }

        public override void Update(MiniBoss obj)
        {
            // delay restarts in Start, so each entry into this state waits a full second.
            delay += Time.deltaTime;
            if (delay > 1f)
            {
                obj.MoveLimit();
                obj.Movement();
            }
        }

        public override void End(MiniBoss obj)
        {
        }
    }
}
