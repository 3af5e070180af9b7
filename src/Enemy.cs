/*
 * Runs a standard enemy through the same Wait, Idle, Run, Shoot, BeShot and Die cycle as BigEnemy,
 * using Enemy_Action. Unlike BigEnemy, Update does nothing until the inherited playGame flag is
 * set. Physics collisions with OBJ-layer objects also deal damage. The trigger damage rule exempts
 * the BIGTONY type from BOOMOBJ and BossAttack hits but not from BOOM bullets. SetState maps a
 * CurrentState number to the field and the state object, and SetEnemy rearms a reused unit at a
 * new point.
 */
using UnityEngine;

public class Enemy : EnemyBase
{
	private StateMachine<Enemy> stateMachine;
	private Enemy_Action action;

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

		stateMachine = new StateMachine<Enemy>(this);
		action = new Enemy_Action();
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
		// Once the body moves downward, the FCCol collider stops being a trigger and collides
		// normally.
		if (Rigid2D.velocity.y < 0)
		{
			FCCol().isTrigger = false;
		}
	}

	void Update()
	{
		if (playGame)
		{


			MyHP();

			stateMachine.StateUpdate();

			// playOn is false until Wait ends and again after Die, so targeting, skills and drop
			// checks pause then.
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
	}

	public void Die()
	{
		Ani.SetBool("Death", true);
		SetState((int)CurrentState.DIE);
		Bar.gameObject.SetActive(false);
		playOn = false;
	}

	public StateMachine<Enemy> FSM()
	{
		return stateMachine;
	}
	public Enemy_Action Action()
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
	/// base.SetState runs first. Numbers outside the five cases change nothing here, and Wait can
	/// only be entered through SetCurrentState.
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
		// Rotation is skipped in SHOOT, where the Shoot state faces the target itself. A dir.x of
		// 0 keeps the current rotation.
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

		// The timer only counts while Patrol is called from Run, and a Schanze trigger also resets
		// it.
		if (patrolDelay > patrolTime)
		{
			dir *= -1;
			patrolDelay = 0;
			SetDirAni();
		}
	}

	/// <summary>
	/// Restores full HP, sets kind and position, enables damage and returns the unit to Wait with
	/// playOn off.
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
		// The leaderboard receives the cumulative total kept in achievement entry 15, not just
		// this reward.
		Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition += money;
		Singleton<AchieveMentManager>._instence.SaveAchieveMent();


		Singleton<GameInfo>._instence.gold += money;
		Singleton<SteamData>._instence.steamLeaderBoards[0].UpdateScore
		(Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.layer == (int)LayerNumber.OBJ)
		{
			// Only sideways impacts faster than 2 in either x direction hurt. For example, a
			// relativeVelocity.x of -2.5 applies the object's damage, while 1.5 does not.
			if (collision.relativeVelocity.x > 2 || collision.relativeVelocity.x < -2)
			{
				DamageCheck(-collision.gameObject.GetComponent<OBJFunction>().GetDamage(), transform.position);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (GetDamageCheck() && playOn)
		{
			// Reverses patrol at a Schanze only while no target is held and charObj is null.
			if (collision.CompareTag("Schanze") && !TargetOn() && charObj == null)
			{
				dir *= -1;
				patrolDelay = 0;
				SetDirAni();
			}


			// && binds tighter than ||. An object named BOOM and tagged Bullet always qualifies,
			// while BOOMOBJ or BossAttack contacts count only on a living, non-BIGTONY enemy. The
			// hp > 0 check below guards both cases.
			if ((collision.gameObject.name == "BOOM") && collision.transform.CompareTag("Bullet") ||
				( (collision.CompareTag("BOOMOBJ") || collision.gameObject.layer == (int)LayerNumber.BossAttack)
				&& (!GetDie() && characterType != CharacterType.BIGTONY)))
			{
				if (hp > 0)
				{



					// The hitting object must carry AttackDamage; its knockback and its
					// GetDamage(false) value are applied.
					AttackDamage atk = collision.gameObject.GetComponent<AttackDamage>();


					SetState((int)CurrentState.BESHOT);
					SuperKnockBack(collision.transform, atk.GetKnockBackValue());

					DamageCheck(-atk.GetDamage(false), collision.ClosestPoint(transform.position));

					// ShowBoss runs only when myNumber is 10.
					if (myNumber == 10)
					{
						ShowBoss();
					}

					// Voice lines only for a killing blow on types in the TONY to ALLICE
					// range.
					if (hp<=0 && characterType >= CharacterType.TONY && characterType <= CharacterType.ALLICE)
					{
						UnitBase owner = atk.GetOwner();
						if (owner != null)
						{
							// Kills by the Player play adversary[0]'s boast line, and kills by a
							// Commander or Mercenary play its praise line. Both use adversary[0]'s
							// myName2 and position, so adversary needs at least one entry.
							if (owner.tag == "Player")
							{
								SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2+ "_boast", adversary[0].transform.position);
							}
							else if (owner.tag == "Commander" || owner.tag == "Mercenary")
							{
								SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2 + "_praise", adversary[0].transform.position);
							}
						}
					}
				}
			}

			MyTriggerEnter(collision);
		}
	}
}
