/*
 * Defines the Commander's behaviour states and keeps one shared instance of each, which the
 * accessor methods hand to the state machine. Each state gets Start on entry, Update every frame
 * and End on exit, and moves the Commander on by calling SetState with a CurrentState value.
 * Fields such as delay live on the shared instance, so they carry over between visits unless Start
 * resets them. Control runs from Wait into Idle, from Idle into Run or Shoot, and back and forth
 * between Run and Shoot, while BeShot returns to Idle.
 */
using System;
using UnityEngine;

public class Commander_Action
{
	private Commander_Action.Wait wait;
	private Commander_Action.Idle idle;
	private Commander_Action.Run run;
	private Commander_Action.Shoot shoot;
	private Commander_Action.Die die;
	private Commander_Action.BeShot beShot;

	/// <summary>
	/// Builds each state once; the accessors return these same objects every time, so per-state
	/// fields last as long as this Commander_Action.
	/// </summary>
	public Commander_Action()
	{
		this.idle = new Commander_Action.Idle();
		this.run = new Commander_Action.Run();
		this.shoot = new Commander_Action.Shoot();
		this.die = new Commander_Action.Die();
		this.wait = new Commander_Action.Wait();
		this.beShot = new Commander_Action.BeShot();
	}

	public Commander_Action.Idle IDLE()
	{
		return this.idle;
	}

	public Commander_Action.Run RUN()
	{
		return this.run;
	}

	public Commander_Action.Shoot SHOOT()
	{
		return this.shoot;
	}

	public Commander_Action.Die DIE()
	{
		return this.die;
	}

	public Commander_Action.Wait WAIT()
	{
		return this.wait;
	}

	public Commander_Action.BeShot BESHOT()
	{
		return this.beShot;
	}

	/// <summary>
	/// Holds the Commander for its first two seconds, then moves it to Idle and sets playOn; delay
	/// is not reset here.
	/// </summary>
	public class Wait : State<Commander>
	{
		private float delay;

		public override void Start(Commander obj)
		{
		}

		public override void Update(Commander obj)
		{
			this.delay += Time.deltaTime;
			if (this.delay > 2f)
			{
				obj.SetState((int)CurrentState.IDLE);
				obj.playOn = true;
			}
		}

		public override void End(Commander obj)
		{
		}
	}

	public class Idle : State<Commander>
	{
		public override void Start(Commander obj)
		{
			obj.Ani.SetBool("Run", false);
		}

		public override void Update(Commander obj)
		{
			// Movement takes priority: any non-zero direction goes to Run before a target is
			// considered, so a moving Commander reaches Shoot through Run.
			if (obj.GetDir().x != 0f || obj.GetDir().y != 0f)
			{
				obj.SetState((int)CurrentState.RUN);
				return;
			}
			if (obj.TargetOn())
			{
				obj.SetState((int)CurrentState.SHOOT);
			}
		}

		public override void End(Commander obj)
		{
		}
	}

	public class Run : State<Commander>
	{
		private Vector3 dir;

		public override void Start(Commander obj)
		{
			obj.SetDirAni();
			// Cached so Update can spot a change of horizontal direction and re-run SetDirAni only
			// then.
			this.dir = obj.GetDir();
			obj.Ani.SetBool("Run", true);
		}

		public override void Update(Commander obj)
		{
			// Switching to Shoot ends this frame's run, so Movement and the direction checks below
			// do not override it.
			if (obj.TargetOn())
			{
				obj.SetState((int)CurrentState.SHOOT);
				return;
			}
			obj.Movement();
			// Checked after Movement, so this frame's direction decides whether to stop; a zero
			// vector returns to Idle.
			if (obj.GetDir().x == 0f && obj.GetDir().y == 0f)
			{
				obj.SetState((int)CurrentState.IDLE);
				return;
			}
			if (this.dir.x != obj.GetDir().x)
			{
				obj.SetDirAni();
				this.dir = obj.GetDir();
			}
		}

		public override void End(Commander obj)
		{
			obj.Ani.SetBool("Run", false);
		}
	}

	public class Shoot : State<Commander>
	{
		private float delay;
		private Vector3 dir;

		public override void Start(Commander obj)
		{
			// Starting at attackSpeed means the first in-range frame pushes delay past the
			// threshold and fires at once: with attackSpeed 0.5 and a 0.016 s frame, delay becomes
			// 0.516, which is above 0.5.
			this.delay = obj.Data.attackSpeed;
		}

		public override void Update(Commander obj)
		{
			// With a target, the gun is aimed and the enemy search refreshed; without one, the aim
			// angle and gun are reset.
			if (obj.TargetOn())
			{
				obj.AngleCheck();
				obj.FIndEnemy(obj.charLayer);
			}
			else
			{
				obj.SetAngle();
				obj.SetGun(0f);
			}
			obj.Movement();
			// Keeps the Run animation bool in step with whether the Commander is moving while it
			// shoots, writing it only when it differs.
			if (obj.GetDir() == Vector3.zero && obj.Ani.GetBool("Run"))
			{
				obj.Ani.SetBool("Run", false);
			}
			else if (obj.GetDir() != Vector3.zero && !obj.Ani.GetBool("Run"))
			{
				obj.Ani.SetBool("Run", true);
			}
			if (!obj.TargetOn())
			{
				obj.SetState((int)CurrentState.RUN);
			}
			else if (this.dir.x != obj.GetDir().x)
			{
				obj.SetDirAni();
				this.dir = obj.GetDir();
			}
			// Turns the Commander to face the target when its facing, the sign of
			// transform.right.x, is opposite to the target's horizontal direction; this runs after
			// SetDirAni, so facing the target wins over facing the movement.
			if ((obj.TargetDir().x > 0f && obj.transform.right.x < 0f) || (obj.TargetDir().x < 0f && obj.transform.right.x > 0f))
			{
				obj.SetSelfDirAni(obj.TargetDir());
			}
			// Fires only while the target is in range and bullets remain; delay is reset after
			// each shot, so shots are spaced by more than attackSpeed seconds.
			if (obj.TargetDis() && obj.GetBulletCount() > 0)
			{
				this.delay += Time.deltaTime;
				if (this.delay > obj.Data.attackSpeed)
				{
					obj.SetGunReady(true);
					if (obj.GetGunReady())
					{
						obj.CreateBullet("Bullet");
					}
					this.delay = 0f;
				}
			}
		}

		public override void End(Commander obj)
		{
			obj.Ani.SetBool("Run", false);
			obj.SetGun(0f);
		}
	}

	/// <summary>
	/// Downed phase: the Commander crawls toward the player at one fifth of normal speed for
	/// reviveTime seconds, then plays its final death and fades out from a second later; revival or
	/// healing interrupts it.
	/// </summary>
	public class Die : State<Commander>
	{
		private float delay;
		private bool die;
		private float dieTime;

		public override void Start(Commander obj)
		{
			this.die = false;
			this.delay = 0f;
			obj.Ani.SetBool("Run", false);
			obj.Ani.SetBool("Death", true);
			// The clip name is gender followed by 1 or 2, because the integer Random.Range
			// excludes its upper bound.
			SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
			this.dieTime = obj.reviveTime;
			obj.SetImportantPlayer(Singleton<UnitManager>._instence.GetClosePlayerObject(obj));
			// One fifth of the normal speed that End restores (moveSpeed * 0.02).
			obj.MoveSpeed = obj.Data.moveSpeed * 0.02f * 0.2f;
		}

		public override void Update(Commander obj)
		{
			// Once the Commander is no longer dead, SetRevive is called and the unit links point
			// back at the first player.
			if (!obj.GetDie())
			{
				obj.SetRevive();
				obj.unit.rescueOn = false;
				obj.unit.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
				obj.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
			}
			// While healing is in progress, the countdown and the crawl are paused.
			if (obj.GetHealingLife())
			{
				return;
			}
			if (!this.die)
			{
				obj.GetPlayerDir();
				obj.DieMove();
				this.delay += Time.deltaTime;
				if (this.delay > this.dieTime)
				{
					obj.Ani.SetBool("Die", true);
					this.die = true;
					this.delay = 0f;
					obj.CommanderVoiceSound("_dead");
					return;
				}
			}
			else if (this.die)
			{
				// After the final death, delay keeps growing and is never reset, so past one
				// second FadeDie(0.2f) is called on every frame.
				this.delay += Time.deltaTime;
				if (this.delay > 1f)
				{
					obj.unit.rescueOn = false;
					obj.unit.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
					obj.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
					obj.FadeDie(0.2f);
				}
			}
		}

		public override void End(Commander obj)
		{
			obj.MoveSpeed = obj.Data.moveSpeed * 0.02f;
			obj.Ani.SetBool("Die", false);
			obj.ResetFade();
			obj.Ani.SetBool("Death", false);
		}
	}

	/// <summary>
	/// Hit stun: damage is switched off in Start and back on in End, so further hits are ignored
	/// until the stun ends.
	/// </summary>
	public class BeShot : State<Commander>
	{
		private float delay;

		public override void Start(Commander obj)
		{
			obj.SetDamageCheck(false);
			obj.Ani.Play("BeShot");
			obj.Ani.SetBool("BeShot", true);
			this.delay = 0f;
			// Random.Range(1, 6) gives 1 to 5, so the hurt sound plays only on a 5, one time in
			// five.
			if (UnityEngine.Random.Range(1, 6) > 4)
			{
				SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
			}
		}

		public override void Update(Commander obj)
		{
			this.delay += Time.deltaTime;
			// The right-hand test reduces to delay above about 0.3 s, so the stun lasts at least
			// 0.3 s once jumping is 0, and ends after 3 s even if it is not.
			if ((obj.jumping == 0 || this.delay > 3f) && (double)this.delay + 3.0 > 3.2999999523162842)
			{
				obj.Ani.SetBool("BeShot", false);
				obj.SetState((int)CurrentState.IDLE);
				this.delay = 0f;
				// Makes the FCCol collider solid again when the stun ends.
				obj.FCCol().isTrigger = false;
			}
		}

		public override void End(Commander obj)
		{
			obj.SetDamageCheck(true);
			obj.Ani.SetBool("BeShot", false);
		}
	}
}
