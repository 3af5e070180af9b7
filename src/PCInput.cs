using UnityEngine;

//pc 입력 인터페이스
public class PCInput : MonoBehaviour
{
	public Transform players;
	Player player;
	Vector3 dir;

	/// <summary>
	/// Shooting cycle: ShootReady runs once on press, Shooting runs on each held frame, and
	/// ShootEnd on release goes back to ShootReady.
	/// </summary>
	CallBack.CallBackVoid shootCall;
	public GameUI menu;
	public float h;
	public float r;
	private Vector3 mousePosition;

	public void SetPlayer(Player _player)
	{
		player = _player;
	}

	//게임 종료 종료 버튼 호출 시 체크용 false
	public void SetStop(bool on)
	{
		// menuStop is 0 with no menu, 1 with the menu open, and 2 once the give-up popup is shown
		// by Escape.
		menu.menuStop = on ? 1 : 0;
	}

	void OnEnable()
	{
		// Every enable restarts the cycle at ShootReady.
		shootCall = new CallBack.CallBackVoid(ShootReady);
	}

	void Update()
	{
		InputJoyStick();
	}

	//왼쪽 조이스틱
	private void InputJoyStick()
	{
		//메뉴가 실행되고 있지 않을때만
		if(menu.menuStop == 0 && player.GetCurrentState()!=(int)CurrentState.BESHOT)
		{ 
			// Movement and aiming are ignored while a menu is open or the player is in BESHOT.
			MoveStick();
			GunAngleStick();
			//죽은 상황이 아닐 때만 가능
			if(player.GetCurrentState() != (int)CurrentState.Death)
			{
				ShootBullet();
				ShootSkilles();
				UpJump();
				DownJump();
			}
		}
		//메뉴는 항상 가능
		ShowMenu();
	}
	//캐릭터 방향 전환
	void MoveStick()
	{
		//체크 오른쪽 달리기
		h = 0f;
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			h = -1f;
		}
		else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			h = 1f;
		}
		//캐릭터 방향 전환
		if (h > 0.3f || h < -0.3f)
		{
			dir.Set(h, 0f, 0f);
			player.SetDir(dir);
		}
		//대기상태
		else
		{
			player.SetDir(Vector3.zero);
		}
	}

	//포탑 방향
	void GunAngleStick()
	{
		mousePosition = Input.mousePosition;
		mousePosition.z = 10f;
		mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

		float dot = Vector2.Dot(mousePosition.normalized, player.transform.right);

		Vector3 gunDir = (mousePosition - player.transform.position).normalized;
		r = Mathf.Atan2(gunDir.y, gunDir.x) * Mathf.Rad2Deg;
		player.SetDirection(gunDir.x);
		player.SetAngle();
		// When the player is turned 180° around y, r is shifted by 180 so the gun angle stays
		// local. Aiming at 170° gives -10°.
		if(180f == player.transform.eulerAngles.y)
		{
			if(r > 0f)
			{
				r = r - 180f;
			}
			else if(r < 0f)
			{
				r = r + 180f;
			}
		}
		player.SetGun(r);
	}

	//스킬 발사 오른쪽 마우스 키 클릭 시
	void ShootSkilles()
	{
		if(Input.GetMouseButtonDown(1))
		{
			player.CreateSkille("Bullet");
		}
	}
	//총알 발사 계속 누르고 있을 경우 클릭 시
	public float s;
	public float b;
	void ShootBullet()
	{
		b = 0f;
		if(Input.GetMouseButton(0))
		{
			b = 1f;
		}
		if (b != 0f)
		{
			shootCall();
		}
		else
		{
			// ShootEnd runs only if a shot was started, so idle frames don't keep resetting the
			// gun.
			if (player.shotOn == true)
			{
				shootCall = new CallBack.CallBackVoid(ShootEnd);
				shootCall();
			}
		}
	}

	//총알 발사준비
	void ShootReady()
	{
		//발사상태
		player.FSM().ChangeState(player.Action().SHOOT());
		player.targetCheck = true;
		player.SetTargetOn(true);
		player.shotOn = true;
		// After the first held frame, later frames call Shooting directly.
		shootCall = new CallBack.CallBackVoid(Shooting);
	}
	//총알 발사
	void Shooting()
	{
		// State is checked again every frame because BESHOT or Death can start while the button is
		// held.
		if (player.shotOn == true && player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
		{
			player.ShotBullet();
		}
	}
	//총알 발사종료
	void ShootEnd()
	{
		player.shotOn = false;
		player.SetGun(0f);
		shootCall = new CallBack.CallBackVoid(ShootReady);
	}

	//점프 동작
	void UpJump()
	{
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
		{
			player.SetJump();
		}
	}

	//다운 점프
	void DownJump()
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
			player.DownJump();
		}
	}

	//메뉴 표시
	void ShowMenu(bool on = true)
	{
		if(Input.GetKeyDown(KeyCode.Q))
		{
			if(menu.menuStop == 0)
			{
				menu.ShowMenu(on);
				menu.menuStop = 1;
			}
			else if(menu.menuStop == 1)
			{
				menu.ShowMenu(false);
				menu.menuStop = 0;
			}
		}
		// EndGame runs every frame but only acts once menuStop is 1 or more.
		EndGame();
	}

	//게임 종료 동작 구동
	void EndGame()
	{
		//한 번 눌러야 나옴
		if(menu.menuStop >= 1)
		{
			//스탑이 두 번 눌리면 게임 종료 화면, 한 번 눌러도 게임 종료 창 팦업
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// The first Escape opens the give-up popup and sets 2; a second Escape at 2 calls
				// SetGiveUp.
				if(menu.menuStop == 2)
				{
					menu.SetGiveUp();
				}
				menu.CheckGiveUp(true);
				menu.menuStop = 2;
			}
			//팦업창에서버튼 구현
			else if(Input.GetKeyDown(KeyCode.Escape))
			{
				menu.CheckGiveUp(false);
				menu.menuStop = 1;
			}
		}
	}
}
