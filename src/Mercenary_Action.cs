/*
 * Defines the mercenary's behaviour states, with one shared instance each, handed to the state
 * machine through the accessors. The states follow the same Start, Update and End pattern, but
 * Idle, Run and Shoot also record currentState in Start. Run does not watch for stopping or
 * direction changes, and the Die countdown reports the death to the manager and counts toward an
 * achievement. Because instances are shared, fields such as delay and die persist between entries
 * unless Start or End resets them.
 */
using System;
using UnityEngine;

public class Mercenary_Action
{
	private Mercenary_Action.Wait wait;
	private Mercenary_Action.Idle idle;
	private Mercenary_Action.Run run;
	private Mercenary_Action.Shoot shoot;
	private Mercenary_Action.Die die;
	private Mercenary_Action.BeShot beShot;

	public Mercenary_Action()
	{
		this.idle = new Mercenary_Action.Idle();
		this.run = new Mercenary_Action.Run();
		this.shoot = new Mercenary_Action.Shoot();
		this.die = new Mercenary_Action.Die();
		this.wait = new Mercenary_Action.Wait();
		this.beShot = new Mercenary_Action.BeShot();
	}

	public Mercenary_Action.Idle IDLE()
	{
		return this.idle;
	}

	public Mercenary_Action.Run RUN()
	{
		return this.run;
	}

	public Mercenary_Action.Shoot SHOOT()
	{
		return this.shoot;
	}

	public Mercenary_Action.Die DIE()
	{
		return this.die;
	}

	public Mercenary_Action.Wait WAIT()
	{
		return this.wait;
	}

	public Mercenary_Action.BeShot BESHOT()
	{
		return this.beShot;
	}

	/// <summary>
	/// Waits two seconds after spawn, then moves to Idle and sets playOn, which lets
	/// Mercenary.Update run its AI.
	/// </summary>
	public class Wait : State<Mercenary>
	{
		private float delay;

		public override void Start(Mercenary obj)
		{
		}

		public override void Update(Mercenary obj)
		{
			this.delay += Time.deltaTime;
			if (this.delay > 2f)
			{
				obj.SetState((int)CurrentState.IDLE);
				obj.playOn = true;
			}
		}

		public override void End(Mercenary obj)
		{
		}
	}

	public class Idle : State<Mercenary>
	{
		public override void Start(Mercenary obj)
		{
			obj.Ani.SetBool("Run", false);
			// Keeps currentState in step with the active state object.
			obj.SetCurrentState((int)CurrentState.IDLE);
		}

		public override void Update(Mercenary obj)
		{
			// Movement outranks shooting: ReSetBestPlayerPosition writes dir, and any non-zero
			// value sends the mercenary to Run first.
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

		public override void End(Mercenary obj)
		{
		}
	}

	public class Run : State<Mercenary>
	{
		private Vector3 dir;

		public override void Start(Mercenary obj)
		{
			obj.SetDirAni();
			obj.SetCurrentState((int)CurrentState.RUN);
			obj.Ani.SetBool("Run", true);
		}

		public override void Update(Mercenary obj)
		{
			// Run leaves only for Shoot; there is no return, so Movement still runs on the frame
			// of the switch.
			if (obj.TargetOn())
			{
				obj.SetState((int)CurrentState.SHOOT);
			}
			obj.Movement();
		}

		public override void End(Mercenary obj)
		{
			obj.Ani.SetBool("Run", false);
		}
	}

	public class Shoot : State<Mercenary>
	{
		private float delay;
		private Vector3 dir;

		public override void Start(Mercenary obj)
		{
			// Starting at attackSpeed lets the first in-range frame fire straight away.
			this.delay = obj.Data.attackSpeed;
			obj.SetCurrentState((int)CurrentState.SHOOT);
		}

		public override void Update(Mercenary obj)
		{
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
			// The Run animation follows whether dir is zero while firing.
			if (obj.GetDir() == Vector3.zero && obj.Ani.GetBool("Run"))
			{
				obj.Ani.SetBool("Run", false);
			}
			else if (obj.GetDir() != Vector3.zero && !obj.Ani.GetBool("Run"))
			{
				obj.Ani.SetBool("Run", true);
			}
			// Losing the target returns to Run even if dir is zero, and Run keeps calling
			// Movement.
			if (!obj.TargetOn())
			{
				obj.SetState((int)CurrentState.RUN);
			}
			// Shots need a target in range and bullets left, and come at most once per attackSpeed
			// seconds.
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

		public override void End(Mercenary obj)
		{
			obj.Ani.SetBool("Run", false);
			obj.SetGun(0f);
		}
	}

	/// <summary>
	/// Downed phase: crawls toward the player at a fifth of normal speed for reviveTime seconds
	/// unless revived or healed. It then calls DelMyList, counts toward achievement entry 11 if
	/// that entry is not yet achieved, and from one second later fades on every frame.
	/// </summary>
	public class Die : State<Mercenary>
	{
		private float delay;
		private bool die;
		private float dieTime;

		public override void Start(Mercenary obj)
		{
			// die is not reset here but in End, which runs when the state is left.
			this.delay = 0f;
			obj.Ani.SetBool("Run", false);
			obj.Ani.SetBool("Death", true);
			SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
			this.dieTime = obj.reviveTime;
			obj.SetImportantPlayer(Singleton<UnitManager>._instence.GetClosePlayerObject(obj));
			obj.MoveSpeed = obj.Data.moveSpeed * 0.02f * 0.2f;
		}

		public override void Update(Mercenary obj)
		{
			// When revived, SetRevive switches to Idle and the unit links are reset to the first
			// player.
			if (!obj.GetDie())
			{
				obj.SetRevive();
				obj.unit.rescueOn = false;
				obj.unit.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
				obj.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
			}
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
					obj.DelMyList();
					if (!Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[11].achieve)
					{
						Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[11].condition++;
					}
					return;
				}
			}
			else if (this.die)
			{
				// delay is not reset after passing one second, so FadeDie(0.3f) is called on every
				// frame from then on.
				this.delay += Time.deltaTime;
				if (this.delay > 1f)
				{
					obj.unit.rescueOn = false;
					obj.unit.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
					obj.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
					obj.FadeDie(0.3f);
				}
			}
		}

		public override void End(Mercenary obj)
		{
			obj.Ani.SetBool("Death", false);
			obj.Ani.SetBool("Die", false);
			// Forces the Idle clip so a revived mercenary leaves the death pose at once.
			obj.Ani.Play("Idle");
			this.die = false;
			obj.MoveSpeed = obj.Data.moveSpeed * 0.02f;
			obj.ResetFade();
		}
	}

	public class BeShot : State<Mercenary>
	{
		private float delay;

		public override void Start(Mercenary obj)
		{
			obj.SetDamageCheck(false);
			obj.Ani.Play("BeShot");
			obj.Ani.SetBool("BeShot", true);
			this.delay = 0f;
			// Random.Range(1, 6) yields 1 to 5, so the hurt sound plays one time in five; its name
			// ends in 1 or 2.
			if (UnityEngine.Random.Range(1, 6) > 4)
			{
				SingletonOBJ<SoundSystem>._instence.PlayEffectSound(obj.gender + UnityEngine.Random.Range(1, 3).ToString(), obj.transform);
			}
		}

		public override void Update(Mercenary obj)
		{
			this.delay += Time.deltaTime;
			// Ends the stun once delay passes about 0.3 s and jumping is 0, or after 3 s
			// regardless.
			if ((obj.jumping == 0 || this.delay > 3f) && (double)this.delay + 3.0 > 3.2999999523162842)
			{
				obj.Ani.SetBool("BeShot", false);
				obj.SetState((int)CurrentState.IDLE);
				this.delay = 0f;
				obj.FCCol().isTrigger = false;
			}
		}

		/// <summary>
		/// Damage is switched back on only here, which closes the window opened in Start.
		/// </summary>
		public override void End(Mercenary obj)
		{
			obj.SetDamageCheck(true);
			obj.Ani.SetBool("BeShot", false);
		}
	}
}
