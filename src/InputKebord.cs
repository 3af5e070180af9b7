/*
 * Reads the gamepad each frame and turns it into Player calls and pause-menu steps. Movement and
 * aiming run only while menuStop is 0 and the player is not in BESHOT. Shooting, skills and jumps
 * also need the player not to be in Death, and the menu keys are read in every case. Shooting
 * cycles through three delegate steps: start, fire each frame, end on release.
 */
using UnityEngine;

/// <summary>
/// Gamepad input mapped for Xbox. menu.menuStop: 0 in play, 1 menu open, 2 give-up prompt.
/// </summary>
public class InputKebord : MonoBehaviour
{
	public Transform players;
	Player player;
	Vector3 dir;
	KeyCode X;
	KeyCode Y;
	KeyCode B;
	KeyCode A;
	KeyCode RB;

	string RT;
	string LT;
	string LStick_V;
	string LStick_H;
	string RStick_V;
	string RStick_H;
	public float h;
	public float r;
	public float s;
	public float b;
	/// <summary>
	/// Holds the next shooting step; OnEnable sets it to ShootReady.
	/// </summary>
	CallBack.CallBackVoid shootCall;
	public GameUI menu;

	private void OnEnable()
	{
		SetGamePad();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		shootCall = ShootReady;
	}

	private void Update()
	{
		InputJoyStick();
	}

	void InputJoyStick()
	{
		if (menu.menuStop == 0 && player.GetCurrentState() != (int)CurrentState.BESHOT)
		{
			MoveStick();
			GunAngleStick();
			if (player.GetCurrentState() != (int)CurrentState.Death)
			{
				ShootBullet();
				ShootSkilles();
				UpJump();
				DownJump();
			}
		}
		ShowMenu();
	}

	void MoveStick()
	{
		// Reads a fixed axis name; within ±0.3 the player gets a zero direction, e.g. 0.2 stops
		// the player and -0.5 passes (-0.5, 0, 0).
		h = Input.GetAxis("Joy LStick_H");
		if (h > 0.3f || h < -0.3f)
		{
			dir.Set(h, 0f, 0f);
			player.SetDir(dir);
		}
		else
		{
			player.SetDir(Vector2.zero);
		}
	}

	void GunAngleStick()
	{
		r = Input.GetAxis(RStick_V);
		player.SetAngle();
		// When the player is turned 180 degrees the vertical axis is negated. r from -1 to 1
		// becomes a gun angle from -90 to 90, e.g. 0.5 gives 45, or -45 when turned.
		if (180 == player.transform.eulerAngles.y)
		{
			r *= -1;
		}
		player.SetGun(r * 90f);
		player.SetDirection(Input.GetAxis(RStick_H));
	}

	void ShootSkilles()
	{
		s = Input.GetAxis(LT);
		// Any nonzero left-trigger value requests a skill on every frame it is held.
		if (s != 0)
		{
			// 스킬을 발동
			player.CreateSkille("Bullet");
		}
	}

	void ShootBullet()
	{
		b = Input.GetAxis(RT);
		if (b != 0)
		{
			shootCall();
		}
		else if (player.shotOn == true)
		{
			shootCall = ShootEnd;
			shootCall();
		}
	}

	void ShootReady()
	{
		player.FSM().ChangeState(player.Action().SHOOT());
		player.targetCheck = true;
		player.SetTargetOn(true);
		player.shotOn = true;
		// Later frames with the trigger held call Shooting.
		shootCall = Shooting;
	}

	void Shooting()
	{
		if (player.shotOn == true && player.GetCurrentState() != (int)CurrentState.BESHOT && player.GetCurrentState() != (int)CurrentState.Death)
		{
			player.SetDirection(Input.GetAxis(RStick_H));
			player.ShotBullet();
		}
	}

	void ShootEnd()
	{
		player.shotOn = false;
		player.SetGun(0);
		shootCall = ShootReady;
	}


	void UpJump()
	{
		if (Input.GetKeyDown(A) || Input.GetKeyDown(RB))
		{
			player.SetJump();
		}
	}

	void DownJump()
	{
		if (Input.GetKeyDown(B) || Input.GetKeyDown(B))
		{
			player.DownJump();
		}
	}

	void ShowMenu(bool on = true)
	{
		if (Input.GetKeyDown(Y) || Input.GetKeyDown(Y))
		{
			if (menu.menuStop == 0)
			{
				menu.ShowMenu(on);
				// Y toggles only between 0 and 1; while the give-up prompt is up (2), Y does
				// nothing.
				menu.menuStop = 1;
			}
			else if (menu.menuStop == 1)
			{
				menu.ShowMenu(false);
				menu.menuStop = 0;
			}
		}

		EndGame();
	}

	void EndGame()
	{
		if (menu.menuStop >= 1)
		{
			if (Input.GetKeyDown(A) || Input.GetKeyDown(A))
			{
				// A second A press at the prompt gives up; the prompt then stays shown and
				// menuStop stays 2.
				if (menu.menuStop == 2)
				{
					menu.SetGiveUp();
				}
				menu.CheckGiveUp(true);
				menu.menuStop = 2;
			}
			if (Input.GetKeyDown(B) || Input.GetKeyDown(B))
			{
				menu.CheckGiveUp(false);
				menu.menuStop = 1;
			}
		}
	}


	void SetGamePad()
	{
		SetXBoxKeymap();
	}

	void SetXBoxKeymap()
	{
		X = KeyCode.JoystickButton2;
		Y = KeyCode.JoystickButton3;
		B = KeyCode.JoystickButton1;
		A = KeyCode.JoystickButton0;
		RB = KeyCode.JoystickButton5;
		RT = "Joy RT_XBox";
		LT = "Joy LT_XBox";
		LStick_V = "";
		LStick_H = "";
		RStick_V = "Joy RStick_V_XBox";
		RStick_H = "Joy RStick_H_XBox";
	}

	void SetSteelseries()
	{
		X = KeyCode.JoystickButton15;
		Y = KeyCode.JoystickButton12;
		B = KeyCode.JoystickButton13;
		A = KeyCode.JoystickButton14;
		RB = KeyCode.JoystickButton9;
		RT = "Joy RT_Steel";
		LT = "Joy LT_Steel";
		LStick_V = "";
		LStick_H = "";
		RStick_V = "Joy RStick_V_Steel";
		RStick_H = "Joy RStick_H_Steel";
	}
}
