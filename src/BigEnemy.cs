/*
 * Drives a large enemy unit. Awake builds its state machine and its own BigEnemy_Action state set,
 * Start enters Wait, and each Update refreshes HP, steps the current state, and then, while playOn
 * is set, runs targeting, skills and bullet detection, or handles death. SetState is the single
 * switch that maps a CurrentState number to both the currentState field and the matching state
 * object; the state classes call back into it and into Patrol, SetDirAni and the facing helpers.
 * BOOMOBJ-tagged or BossAttack-layer trigger contacts knock the unit back, damage it and call
 * ShowBoss. SetEnemy rearms a unit for reuse at a new point.
 */
using UnityEngine;

public class BigEnemy : EnemyBase
{
	private StateMachine<BigEnemy> stateMachine;
	private BigEnemy_Action action;

	public int kind;
	private float patrolDelay;
	private float patrolTime;

	public bool playOn;

	public LayerMask charLayer;

	private int money;

	protected override void Awake()
	{
		base.Awake();
		charLayer = LayerMask.GetMask("Player");

		stateMachine = new StateMachine<BigEnemy>(this);
		action = new BigEnemy_Action();
	}
	protected override void Start()
	{
		base.Start();
		stateMachine.SetCurrentState(action.WAIT());

		dir = transform.right;
		patrolTime = 5;
		AIStart();
	}

	void FixedUpdate()
	{
		// A requested jump (jumping 1) is launched in the physics step, only while the body is not
		// already falling; Jump sets jumping to 2.
		if (jumping == 1 && Rigid2D.velocity.y > -0.1f)
		{
			Jump(0);
		}
		// Once the body moves downward, the collider from FCCol is made solid again instead of
		// staying a trigger.
		if (Rigid2D.velocity.y < 0)
		{
			FCCol().isTrigger = false;
		}
	}

	void Update()
	{
		MyHP();

		stateMachine.StateUpdate();

		// playOn stays false until Wait finishes, so before that only the HP display and the state
		// machine run.
		if (playOn)
		{
			if (!GetDie())
			{
				ReRoad();

				if (!TargetOn())
				{
					FIndEnemy(charLayer);
				}
				else if (TargetOn())
				{
					ReSetBestAttackPosition();

					CreateSkille("EnemyBullet");
					ActiveSkille();
				}

				if (currentState != CurrentState.IDLE)
				{
					FindObj("Bullet");
				}
			}
			else if (GetDie())
			{
				Die();
			}

			if (Rigid2D.velocity.y < -1.2f)
			{
				DropCheck();
			}
		}


	}

	public void Die()
	{
		Ani.SetBool("Death", true);
		SetState((int)CurrentState.DIE);
		Bar.gameObject.SetActive(false);
		playOn = false;
	}

	public StateMachine<BigEnemy> FSM()
	{
		return stateMachine;
	}
	public BigEnemy_Action Action()
	{
		return action;
	}
	public override int GetCurrentState()
	{
		return (int)currentState;
	}
	public Vector3 GetDir()
	{
		return dir;
	}
	public void SetDir(Vector3 _dir)
	{
		dir = _dir;
	}
	public void SetCurrentState(int _state)
	{
		currentState = (CurrentState)_state;
	}
	/// <summary>
	/// Values outside the five cases reach only base.SetState. Wait is not reachable here; it is
	/// entered only through SetCurrentState in Start and SetEnemy.
	/// </summary>
	public override void SetState(int state)
	{
		base.SetState(state);

		switch (state)
		{
			case (int)CurrentState.IDLE:
				currentState = CurrentState.IDLE;
				FSM().ChangeState(Action().IDLE());
				break;
			case (int)CurrentState.RUN:
				currentState = CurrentState.RUN;
				FSM().ChangeState(Action().RUN());
				break;
			case (int)CurrentState.SHOOT:
				currentState = CurrentState.SHOOT;
				FSM().ChangeState(Action().SHOOT());
				break;
			case (int)CurrentState.DIE:
				currentState = CurrentState.DIE;
				FSM().ChangeState(Action().DIE());
				break;
			case (int)CurrentState.BESHOT:
				currentState = CurrentState.BESHOT;
				FSM().ChangeState(Action().BESHOT());
				break;
		}
	}

	// 방향정하기
	public void SetDirAni()
	{
		// Facing is left alone during SHOOT, where the Shoot state turns toward the target
		// instead. A dir.x of exactly 0 changes nothing.
		if (currentState != CurrentState.SHOOT)
		{
			if (dir.x < 0)
			{
				transform.eulerAngles = rot;
			}
			else if (dir.x > 0)
			{
				transform.eulerAngles = Vector3.zero;
			}
		}
	}
	public void SetSelfDirAni(Vector3 _dir)
	{
		if (_dir.x < 0)
		{
			transform.eulerAngles = rot;
		}
		else if (_dir.x > 0)
		{
			transform.eulerAngles = Vector3.zero;
		}
	}

	// 정찰 (기본 - 5초단위로 바라보는 방향이 바뀐다)
	public void Patrol()
	{
		patrolDelay += Time.deltaTime;

		// patrolDelay grows only while Patrol runs, which is in the Run state, and a Schanze
		// trigger also resets it to 0.
		if (patrolDelay > patrolTime)
		{
			dir *= -1;
			patrolDelay = 0;
			SetDirAni();
		}
	}

	/// <summary>
	/// Rearms the unit: full HP, a new kind and position, damage enabled, and back in Wait with
	/// playOn off until Wait ends.
	/// </summary>
	public void SetEnemy(Vector3 randPt, int randPatten)
	{
		hp = Data.maxHp;
		kind = randPatten;
		MyHP();
		transform.position = randPt;
		playOn = false;
		SetDamageCheck(true);
		stateMachine.SetCurrentState(action.WAIT());
		DamageCheck(0, transform.position);
	}


	public void SetMoney(int _money)
	{
		money = _money;
	}
	public void GetMoney()
	{
		// Adds this kill's money to the running total in achievement entry 15 and saves it. The
		// cumulative total, not this kill's amount, is what gets posted to the first leaderboard.
		Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition += money;
		Singleton<AchieveMentManager>._instence.SaveAchieveMent();


		Singleton<GameInfo>._instence.gold += money;
		Singleton<SteamData>._instence.steamLeaderBoards[0].UpdateScore
		(Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (GetDamageCheck() && playOn)
		{
			// Turns back at a Schanze only while no target is held and charObj is null.
			if (collision.CompareTag("Schanze") && !TargetOn() && charObj == null)
			{
				dir *= -1;
				patrolDelay = 0;
				SetDirAni();
			}


			if (collision.CompareTag("BOOMOBJ") || collision.gameObject.layer == (int)LayerNumber.BossAttack)
			{
				// Ignores hits once dead or at zero HP, so a corpse is not knocked back again.
				if (!GetDie() && hp > 0)
				{
					SetState((int)CurrentState.BESHOT);
					SuperKnockBack(collision.transform, collision.gameObject.GetComponent<AttackDamage>().GetKnockBackValue());

					DamageCheck(-collision.GetComponent<AttackDamage>().GetDamage(true), collision.ClosestPoint(transform.position));

					ShowBoss();
				}
			}

			MyTriggerEnter(collision);
		}
	}
}
