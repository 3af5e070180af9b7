/*
 * Drives an AI-controlled companion bound to a unit, which is set to the first player. Start
 * builds a state machine over Mercenary_Action states, beginning in Wait. Update runs the current
 * state each frame and, once Wait sets playOn, adds the AI on top: target search, keeping a
 * position near the unit, skills and death handling. Movement decisions are written into dir, and
 * the Run and Shoot states then act on it. Dying hides the life object and calls
 * safeLife.CreateLife; SetRevive brings the mercenary back and lengthens the next revive window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Mercenary : PlayerBase
{
	private StateMachine<Mercenary> stateMachine;
	private Mercenary_Action action;
	public GameObject targetObj;
	public Vector2 waitDelay;
	public Vector2 wait;
	private Vector3 previousDir;
	public float delay;
	public int delayOn;
	private bool finishMove;
	public LayerMask charLayer;
	public SafeLife safeLife;
	public bool playOn;
	private PlayersManager playersManager;
	private bool ownUnit;
	private Image circleHp;
	private float randBestPositiontime;
	private float randtime;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		// Both the enemy search and the Shoot state scan this mask.
		this.charLayer = LayerMask.GetMask(new string[]
		{
			"Enemy"
		});
		this.stateMachine = new StateMachine<Mercenary>(this);
		this.action = new Mercenary_Action();
		this.stateMachine.SetCurrentState(this.action.WAIT());
		this.AIStart();
	}

	private void FixedUpdate()
	{
		// A requested jump (jumping 1) is launched in the physics step, only while the body is not
		// already falling; Jump sets jumping to 2.
		if (this.jumping == 1 && this.Rigid2D.velocity.y > -0.1f)
		{
			this.Jump(0f);
		}
		// While falling outside hit stun, the FCCol collider is made solid again.
		if (this.Rigid2D.velocity.y < 0f && this.currentState != CurrentState.BESHOT)
		{
			this.FCCol().isTrigger = false;
		}
	}

	private void Update()
	{
		// Nothing runs, not even the state machine, before play starts or while healing.
		if (!this.playGame || base.healing)
		{
			return;
		}
		this.MyHP();
		this.stateMachine.StateUpdate();
		// Until Wait sets playOn, the state machine runs but the AI below is skipped.
		if (!this.playOn)
		{
			return;
		}
		if (!this.GetDie() && this.currentState != CurrentState.BESHOT)
		{
			this.ReRoad();
			if (!this.TargetOn())
			{
				this.FIndEnemy(this.charLayer);
			}
			else if (this.TargetOn())
			{
				this.CheckEnemy();
			}
			// Bullet and player checks are skipped only when the unit is dead and the mercenary
			// stands within 0.1 of it.
			if (Vector2.Distance(this.unit.transform.position, this.transform.position) > 0.1f || !this.unit.GetDie())
			{
				this.FindObj("EnemyBullet");
				this.CheckPlayer();
			}
			this.ReSetBestPlayerPosition();
			if (this.TargetOn())
			{
				this.CreateSkille("Bullet");
				this.ActiveSkille();
			}
		}
		else if (this.GetDie() && this.lifeObj.gameObject.activeInHierarchy)
		{
			this.Die();
		}
		// DropCheck runs only while the body falls faster than 1.2 units per second.
		if (this.Rigid2D.velocity.y < -1.2f)
		{
			this.DropCheck();
		}
		if (this.ownUnit)
		{
			// The fill is hp over maxHp: 30 of 120 hp gives 0.25.
			this.circleHp.fillAmount = this.hp / this.Data.maxHp;
		}
	}

	protected override void SetAdversaryData()
	{
		base.SetAdversaryData();
		this.unit = (Singleton<UnitManager>._instence.players[0] as NewCharaterBase);
	}

	public void SetManager(PlayersManager _playersManager, int _number)
	{
		this.playersManager = _playersManager;
		this.myNumber = _number;
	}

	/// <summary>
	/// More than 10 units away horizontally pins o_chance at 100; back in range, a value of 100 is
	/// read as that mark and SetOBJChance is called.
	/// </summary>
	public void CheckPlayer()
	{
		if (Mathf.Abs(this.unit.transform.position.x - this.transform.position.x) > 10f)
		{
			this.o_chance = 100f;
			return;
		}
		if (this.o_chance == 100f)
		{
			this.SetOBJChance();
		}
	}

	public void SetIngameHp(Image _image)
	{
		this.circleHp = _image;
		this.ownUnit = true;
	}

	/// <summary>
	/// Prepares the downed state: voice on the unit, no further damage, no life object, bar or body
	/// collider, a CreateLife call at the current position, and a switch to Die.
	/// </summary>
	public void Die()
	{
		this.unit.CommanderVoiceSound("_bound");
		this.SetDamageCheck(false);
		this.Ani.SetBool("Death", true);
		this.lifeObj.gameObject.SetActive(false);
		this.SetState((int)CurrentState.DIE);
		this.Bar.gameObject.SetActive(false);
		this.safeLife.CreateLife(this, this.transform.position);
		this.BCol().enabled = false;
	}

	/// <summary>
	/// Reports this mercenary's number to the manager given in SetManager, and does nothing if none
	/// was given.
	/// </summary>
	public void DelMyList()
	{
		if (this.playersManager != null)
		{
			this.playersManager.MercenaryDeath(this.myNumber);
		}
	}

	public StateMachine<Mercenary> FSM()
	{
		return this.stateMachine;
	}

	public Mercenary_Action Action()
	{
		return this.action;
	}

	public override void SetState(int state)
	{
		base.SetState(state);
		// Any value without a case here only reaches base.SetState.
		switch (state)
		{
		case (int)CurrentState.IDLE:
			this.currentState = CurrentState.IDLE;
			this.FSM().ChangeState(this.Action().IDLE());
			return;
		case (int)CurrentState.RUN:
			this.currentState = CurrentState.RUN;
			this.FSM().ChangeState(this.Action().RUN());
			return;
		case (int)CurrentState.SHOOT:
			this.currentState = CurrentState.SHOOT;
			this.FSM().ChangeState(this.Action().SHOOT());
			return;
		case (int)CurrentState.DIE:
			this.currentState = CurrentState.DIE;
			this.FSM().ChangeState(this.Action().DIE());
			return;
		case (int)CurrentState.BESHOT:
			this.currentState = CurrentState.BESHOT;
			this.FSM().ChangeState(this.Action().BESHOT());
			return;
		default:
			return;
		}
	}

	public void SetCurrentState(int _state)
	{
		this.currentState = (CurrentState)_state;
	}

	public Vector3 GetDir()
	{
		return this.dir;
	}

	public void SetDirAni()
	{
		// Facing is left alone while targetCheck is set, and a zero dir.x keeps the current
		// facing.
		if (!this.targetCheck)
		{
			if (this.dir.x < 0f)
			{
				this.transform.eulerAngles = this.rot;
				return;
			}
			if (this.dir.x > 0f)
			{
				this.transform.eulerAngles = Vector3.zero;
			}
		}
	}

	public void ReSetBestPlayerPosition()
	{
		// Within 0.01 of the chosen position, the horizontal direction is saved in previousDir and
		// zeroed; it is restored when the gap grows past 0.01 again.
		if (this.GetBestPosition() < 0.01f && this.dir.x != 0f)
		{
			this.previousDir.x = this.dir.x;
			this.dir.x = 0f;
		}
		else if (this.GetBestPosition() > 0.01f && this.dir.x == 0f)
		{
			this.dir.x = this.previousDir.x;
		}
		// randBestPositiontime starts at 0, so the first frame picks a position; after that, a new
		// one is picked after a random 0 to 1.5 s, but only while the unit is alive.
		this.randtime += Time.deltaTime;
		if (this.randtime > this.randBestPositiontime && !this.unit.GetDie())
		{
			this.SetBestPlayerPosition();
			this.randtime = 0f;
			return;
		}
		// With the unit down, the mercenary heads straight for it and calls DownJump if it stands
		// more than 0.1 above it.
		if (this.unit.GetDie())
		{
			if (Mathf.Abs(this.unit.transform.position.x - this.transform.position.x) > 0.1f)
			{
				this.bestPosition = this.unit.transform.position;
				this.dir = (this.bestPosition - this.transform.position).normalized;
				if (this.dir.x > 0f)
				{
					this.dir.x = 1f;
				}
				else if (this.dir.x < 0f)
				{
					this.dir.x = -1f;
				}
				this.dir.y = 0f;
				this.SetDirAni();
			}
			if (this.unit.transform.position.y + 0.1f < this.transform.position.y)
			{
				this.DownJump();
			}
		}
	}

	public void SetBestPlayerPosition()
	{
		this.randBestPositiontime = UnityEngine.Random.Range(0f, 1.5f);
		// The offset along the unit's facing is the gap in bullet distances, scaled by 0.01 and a
		// random 50 to 90 percent: distances of 500 and 300 with a roll of 70 give 200 * 0.01 *
		// 0.7 = 1.4 units.
		this.bestPosition.x = this.unit.transform.right.x * ((this.unit.Data.bulletDistance - this.Data.bulletDistance) * 0.01f * (UnityEngine.Random.Range(50f, 90f) * 0.01f));
		this.bestPosition += this.unit.transform.position;
		this.dir = (this.bestPosition - this.transform.position).normalized;
		// dir is snapped to a pure left or right step of size 1 with no vertical part; an exact
		// match in x leaves it at 0.
		if (this.dir.x > 0f)
		{
			this.dir.x = 1f;
		}
		else if (this.dir.x < 0f)
		{
			this.dir.x = -1f;
		}
		this.dir.y = 0f;
		this.SetDirAni();
	}

	public void GetPlayerDir()
	{
		// Unlike the positioning methods, this keeps the vertical part of the direction; the Die
		// state uses it while crawling.
		this.dir = (this.unit.transform.position - this.transform.position).normalized;
		this.SetDirAni();
	}

	public void SetRevive()
	{
		// Going to Idle ends the Die state, whose End restores speed and animation.
		this.SetState((int)CurrentState.IDLE);
		this.lifeObj.gameObject.SetActive(true);
		this.SetDamageCheck(true);
		this.BCol().enabled = true;
		// Each revive gives the next death 3 more seconds: with reviveTime 5, the next countdown
		// is 8 s.
		this.reviveTime += 3f;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Runs before the damage gate, so it sees every trigger, even during hit stun.
		this.MyTriggerEnter(collision);
		if (!this.GetDamageCheck())
		{
			return;
		}
		// Damage comes only from objects named BOOM and tagged EnemyBullet, anything on the
		// BossAttack layer, or objects tagged BOOMOBJ.
		if ((collision.gameObject.name == "BOOM" && collision.transform.CompareTag("EnemyBullet")) || collision.gameObject.layer == (int)LayerNumber.BossAttack || collision.CompareTag("BOOMOBJ"))
		{
			if (!this.GetDie())
			{
				this.enemyDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
				this.DamageCheck(-this.enemyDamage, collision.ClosestPoint(this.transform.position));
				// BeShot turns damage checks off, so this sequence runs at most once per stun.
				this.SetState((int)CurrentState.BESHOT);
				this.SuperKnockBack(collision.transform, collision.gameObject.GetComponent<AttackDamage>().GetKnockBackValue());
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Only OBJ-layer objects hitting with a horizontal relative speed above 2 in either
		// direction do damage, and this path does not check GetDamageCheck.
		if (collision.gameObject.layer == (int)LayerNumber.OBJ && (collision.relativeVelocity.x > 2f || collision.relativeVelocity.x < -2f))
		{
			this.DamageCheck(-collision.gameObject.GetComponent<OBJFunction>().GetDamage(), this.transform.position);
		}
	}
}
