/*
 * Defines the shark boss's behaviour states as nested State<Boss_Shark> classes and keeps one
 * shared instance of each for the boss to switch between. Each state's Start sets the weights for
 * the boss's next random pick, the animator flag, the move speed and whether its body deals
 * damage. Update runs the state until a distance or time test passes, then hands control back
 * through obj.SetState(obj.RandPattenValue()). End clears what Start turned on. The same instances
 * serve every entry, so per-entry fields such as timers are reset in Start.
 */
using UnityEngine;

public class Boss_Shark_Action
{
    public class Move : State<Boss_Shark>
    {
        Vector3 targetPosition;
        Vector3 pt;
        float dirX;
        public override void Start(Boss_Shark obj)
        {
            // Four weights kept for the draw this state makes once the target is reached.
            obj.SetRandPattenValue(10, 45, 45, 0);

            obj.Ani.SetBool("Move", true);
            obj.SetMoveSpeed((int)obj.Speed[0], (int)obj.Speed[0]);
            // The target is 4 to 8 units ahead on x, on the side the boss faces below, at a fixed
            // height of 2.5 to 4.
            targetPosition.x = Random.Range(4f, 8f);
            targetPosition.y = Random.Range(2.5f, 4f);
            obj.FIndEnemy();
            // With no enemy in view the facing is still the last move's aim; SetDir makes it a
            // unit step again.
            obj.SetDir();
            // Random.Range with ints excludes the upper bound, so the roll is 1 to 100 and only 81
            // to 100 reverse the facing: a 20% chance to head away from the enemy.
            if (Random.Range(1, 101) > 80) { obj.dir *= -1f; obj.SetDir(); }
            // Turns the 4 to 8 unit offset into a world x on the facing side. Example: boss at x =
            // 10 facing left (dir.x = -1) with offset 6 gives a target x of 4.
            targetPosition.x = obj.transform.position.x + targetPosition.x * obj.dir.x;
            obj.SetDir(targetPosition);
            // dirX keeps the starting heading toward the target so TargetDis can later tell when
            // the boss has reached or passed it.
            dirX = obj.dir.x;
            obj.SetAttackDamage(1f);
            obj.AttackOn(true);
        }

        public override void Update(Boss_Shark obj)
        {
            if (!TargetDis(obj))
            {
                obj.Movement();
            }
            else { obj.SetState(obj.RandPattenValue()); }
        }

        public override void End(Boss_Shark obj)
        {
            obj.Ani.SetBool("Move", false);
        }

        /// <summary>
        /// Only the sign of the x part is compared, so height never ends the move. Example: dirX =
        /// 1 and target x = 16; at x = 15.9 pt.x is positive and this returns false, at 16.1 it is
        /// negative and returns true. With the boss exactly on the target the normalized vector is
        /// zero and the test returns false.
        /// </summary>
        public bool TargetDis(Boss_Shark obj)
        {
            pt = (targetPosition - obj.transform.position).normalized;
            if ((dirX > 0f && pt.x < 0f) || (dirX < 0f && pt.x > 0f)) { return true; }
            else { return false; }
        }
    }

    public class Attack : State<Boss_Shark>
    {
        float delay;
        public override void Start(Boss_Shark obj)
        {
            obj.SetRandPattenValue(100, 0, 0, 0);
            obj.Ani.SetBool("Attack", true);
            obj.SetMoveSpeed((int)obj.Speed[1], (int)obj.Speed[1]);
            obj.FIndEnemy();
			obj.SetAttackDamage(3f);
            obj.AttackOn(true);
            // WeekNess is on only while this state runs; End switches it off again.
            obj.WeekNess(true);
            delay = 0f;
            // The body collider takes an attack size and offset here; End sets a fixed size and
            // offset, not whatever was there before.
            obj.SetBoxColSize(new Vector2(0.037f, 0.005f), new Vector2(0.54f, 0.2f));
            
        }

        public override void Update(Boss_Shark obj)
        {
            delay += Time.deltaTime;
            obj.Movement();
            // The attack keeps moving for just over three seconds of frame time, then a new state
            // is drawn.
            if (delay > 3f)
            {
                obj.SetState(obj.RandPattenValue());
                delay = 0f;
            }
        }

        public override void End(Boss_Shark obj)
        {
            obj.SetBoxColSize(new Vector2(0.03f, -0.01f), new Vector2(0.56f, 0.19f));
            obj.WeekNess(false);
            obj.AttackOn(false);
            obj.Ani.SetBool("Attack", false);
    }
    }

    public class Rush : State<Boss_Shark>
    {
        Vector3 pt;
        float dirX;
        Vector3 targetPosition;
        /// <summary>
        /// delay is reset in Start, so a rush cut short by another state leaves no leftover time
        /// for the next rush.
        /// </summary>
        float delay;
    public override void Start(Boss_Shark obj)
        {
            obj.SetRandPattenValue(100, 0, 0, 0);
            obj.Ani.SetBool("Rush", true);
            delay = 0f;
            obj.SetMoveSpeed((int)obj.Speed[2], (int)obj.Speed[2]);
            obj.FIndEnemy();
            // The vertical part of dir is cleared before aiming at the enemy position captured
            // here; the rush does not follow the enemy after Start.
            obj.dir.y = 0f;
            targetPosition = obj.charObj.position;
			obj.SetAttackDamage(2f);
            obj.AttackOn(true);
            obj.WeekNess(true);
            obj.SetDir(targetPosition);
			dirX = obj.dir.x;
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_SharkRush", obj.transform);
        }

        public override void Update(Boss_Shark obj)
        {
            obj.Movement();
            delay += Time.deltaTime;
            // The rush has no distance test: it runs for three seconds along the direction set in
            // Start.
            if (delay > 3f)
            {
                obj.SetState(obj.RandPattenValue());
                delay = 0f;
            }
        }

        public override void End(Boss_Shark obj)
        {
            obj.Ani.SetBool("Rush", false);
            obj.WeekNess(false);
            obj.AttackOn(false);
        }

        public bool TargetDis(Boss_Shark obj)
        {
            pt = (targetPosition - obj.transform.position).normalized;
            if ((dirX > 0f && pt.x < 0f) || (dirX < 0f && pt.x > 0f)) { return true; }
            else { return false; }
        }
    }

    public class RunAway : State<Boss_Shark>
    {
        float delay;
        public override void Start(Boss_Shark obj)
        {
            obj.SetAttackDamage(1f);
            obj.AttackOn(true);
            obj.Ani.SetBool("RunAway", true);
            obj.SetRandPattenValue(60,20,20,0);
            obj.SetMoveSpeed((int)obj.Speed[3], (int)obj.Speed[3]);
            // Starts from the direction opposite the body's local right axis; the same 1 to 100
            // roll keeps a 20% chance of going the other way.
            obj.dir = obj.transform.right * -1f;
            if (Random.Range(1, 101) > 80) { obj.dir *= -1f; }
            obj.SetDir();
            delay = 0f;
        }

        public override void Update(Boss_Shark obj)
        {
            obj.Movement();
            delay += Time.deltaTime; 
            // After 1.5 seconds a new state is drawn; Start resets delay for the next entry.
            if (delay > 1.5f) { obj.SetState(obj.RandPattenValue()); }
        }

        public override void End(Boss_Shark obj)
        {
            obj.Ani.SetBool("RunAway", false);
        }
  
    }

    public class BeShot : State<Boss_Shark>
    {
        float delay;
        public override void Start(Boss_Shark obj)
        {
            // Only the fourth weight is nonzero for the draw that ends this stun.
            obj.SetRandPattenValue(0, 0, 0, 100);

            delay = 0f;
            // For the 0.2 s stun the boss neither takes the damage check nor deals hits; End turns
            // the damage check and Weekness2 back on.
            obj.SetDamageCheck(false);
            obj.AttackOn(false);
            obj.WeekNess(false);
            obj.Weekness2(false);
        }

        public override void Update(Boss_Shark obj)
        {
            delay += Time.deltaTime;
            if (delay > 0.2f) { obj.SetState(obj.RandPattenValue()); }
        }

        public override void End(Boss_Shark obj)
        {
            obj.Weekness2(true);
            obj.SetDamageCheck(true);
        }
    }
    public class Death : State<Boss_Shark>
    {
        float delay;
        public override void Start(Boss_Shark obj)
        {
            delay = 0f;
            // Assigning FreezeRotation alone also clears any position freeze the body had.
            obj.Rigid2D.constraints = RigidbodyConstraints2D.FreezeRotation;
            obj.WeekNess(false);
            // With GetActiveOn false the boss component is disabled at once.
            if (!obj.GetActiveOn()) { obj.enabled = false; }
            obj.SetDamageCheck(false);
            obj.FCol().gameObject.SetActive(true);
            obj.SetDie(false);
            obj.BCol().enabled = false;
            obj.AttackOn(false);
            obj.DieMove();
            obj.Weekness2(false);
        }

        public override void Update(Boss_Shark obj)
        {
            delay += Time.deltaTime;
            // After two seconds the fade runs only if GetActiveOn; once GetFadeOn is set the boss
            // returns to Move, and End restores the die flag, Weekness2 and the body collider.
            if (delay > 2f)
            {
                if(obj.GetActiveOn()) { obj.FadeDie(1f); }
                if (obj.GetFadeOn()) { obj.SetState((int)SharkState.Move); }
            }
        }
        
        public override void End(Boss_Shark obj)
        {
            delay = 0f;
            obj.Weekness2(true);
            obj.SetDie(true);
            obj.BCol().enabled = true;
        }
    }

    Move move;
    Attack attack;
    Rush rush;
    RunAway rAway;
    BeShot beShot;
    Death death;

    public Boss_Shark_Action()
    {
        move = new Move();
        attack = new Attack();
        rush = new Rush();
        beShot = new BeShot();
        death = new Death();
        rAway = new RunAway();
    }

    /// <summary>
    /// Accessors hand out the shared state instances for ChangeState calls.
    /// </summary>
    public Move MOVE() { return move; }

    public Attack ATTACK() { return attack; }

    public Rush RUSH() { return rush; }

    public RunAway RUNAWAY() { return rAway; }

    public BeShot BESHOT() { return beShot; }

    public Death DEATH() { return death; }
}
