/*
 * Drives the pause menu, the volume sliders and the control-layout display, and keeps them in step
 * with the saved user data. Start restores the saved layout and volumes and stretches the
 * background panels to the canvas. While the menu is open, Update copies both sliders into the
 * save data and the sound system every frame. ShowMenu pauses and resumes play through
 * Time.timeScale, and the scene-change and give-up methods set it back to 1 themselves.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
	public Sprite[] ui_Image;
	public Image showUI;
	Player player;
	public RectTransform uis;
	RectTransform canvasRect;
	/// <summary>
	/// Index of the active child of uis and of ui_Image; ChangeInPutUI keeps it at 0 or 1.
	/// </summary>
	int currentUI = 0;
	public PlayCheck playCheck;
	public Slider back;
	public Slider effect;
	public RectTransform beShotEffect;
	public GameObject showButtonInfo;
	public GameObject buttonInfo;
	public Button[] btns;
	/// <summary>
	/// Read and written by the gamepad input script; ShowMenu(false) resets it to 0.
	/// </summary>
	public int menuStop = 0;
	// ui 온오프
	bool on;
	public GameObject menu;
	public GameObject CheckGiveMassage;
	private void Start()
	{
		canvasRect = GetComponent<RectTransform>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		currentUI = Singleton<UserData>._instence.saveData.currentUI;
		UiName(currentUI);
		//사운드 세팅
		back.value = Singleton<UserData>._instence.saveData.v_BGM;
		effect.value = Singleton<UserData>._instence.saveData.v_Effect;
		SingletonOBJ<SoundSystem>._instence.SetSoundVolueme(Singleton<UserData>._instence.saveData.v_BGM, Singleton<UserData>._instence.saveData.v_Effect);
		// 배경 ui 세팅
		uis.sizeDelta = canvasRect.sizeDelta;
		beShotEffect.sizeDelta = canvasRect.sizeDelta;
		// Each layout panel under uis is also sized to the canvas.
		for (int i = 0; i < uis.childCount; i++)
		{
			uis.GetChild(i).GetComponent<RectTransform>().sizeDelta = uis.sizeDelta;
		}

		SingletonOBJ<SoundSystem>._instence.sound[1].volume = effect.value;
	}
	private void Update()
	{
		// player.ReRoad runs every frame, even while the game is paused.
		player.ReRoad();
		if (on || menu.activeInHierarchy)
		{
			Singleton<UserData>._instence.saveData.v_BGM = back.value;
			Singleton<UserData>._instence.saveData.v_Effect = effect.value;
			SingletonOBJ<SoundSystem>._instence.SetSoundVolueme(Singleton<UserData>._instence.saveData.v_BGM, Singleton<UserData>._instence.saveData.v_Effect);
			// The BGM achievement is checked on every frame the menu is open, so opening the menu
			// once is enough to unlock it.
			CheckAchieveMentBGM();
			if (Input.GetKeyDown(KeyCode.C))
			{
				ChangeInPutUI(1);
			}
		}
	}
	#region 사운드 조절
	public void SoundVolume_P(int kind)
	{
		// kind 0 is background music and 1 is effects; other values change nothing. Steps are 0.1
		// and clamp at 1, e.g. 0.95 becomes 1.
		if (kind == 0)
		{
			back.value += 0.1f;
			if (back.value > 1f)
				back.value = 1f;
		}
		else if (kind == 1)
		{
			effect.value += 0.1f;
			if (effect.value > 1f)
				effect.value = 1f;
		}
	}
	public void SoundVolume_M(int kind)
	{
		if (kind == 0)
		{
			back.value -= 0.1f;
			if (back.value < 0f)
				back.value = 0f;
		}
		else if (kind == 1)
		{
			effect.value -= 0.1f;
			if (effect.value < 0f)
				effect.value = 0f;
		}
	}
	#endregion
	#region 조작 보여주기
	public void ChangeInPutUI(int num)
	{
		uis.GetChild(currentUI).gameObject.SetActive(false);
		currentUI += num;
		// Wraps across the two layouts: 1 + 1 = 2 becomes 0, and 0 - 1 = -1 becomes 1.
		if (currentUI < 0)
		{
			currentUI = 1;
		}
		else if (currentUI > 1)
		{
			currentUI = 0;
		}
		Singleton<UserData>._instence.saveData.currentUI = currentUI;
		UiName(currentUI);
		uis.GetChild(currentUI).gameObject.SetActive(true);
		Singleton<UserData>._instence.SaveEtc();
		CheckAchieveMentKey();
	}

	public void ShowButtonInfo(bool on)
	{
		buttonInfo.SetActive(on);
	}
	#endregion

	void CheckAchieveMentBGM()
	{
		bool Unlock = false;
		SteamUserStats.GetAchievement("CI_BGM", out Unlock);
		// On first unlock, entry 12 of the local achievement list is marked as well and saved at
		// once.
		if (!Unlock)
		{
			SingletonOBJ<AchieveMent>._instence.UnlockSteamAchievement("CI_BGM");
			Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[12].achieve = true;
			Singleton<AchieveMentManager>._instence.SaveAchieveMent();
		}
	}

	void CheckAchieveMentKey()
	{
		bool Unlock = false;
		SteamUserStats.GetAchievement("CI_CONTROLS", out Unlock);
		if (!Unlock)
		{
			SingletonOBJ<AchieveMent>._instence.UnlockSteamAchievement("CI_CONTROLS");
			Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[14].achieve = true;
			Singleton<AchieveMentManager>._instence.SaveAchieveMent();
		}
	}

	void UiName(int num)
	{
		// The button-info toggle is visible only for layout 1.
		if (num == 1 && !showButtonInfo.activeSelf)
		{
			showButtonInfo.SetActive(true);
		}
		else if (num != 1 && showButtonInfo.activeSelf)
		{
			showButtonInfo.SetActive(false);
		}
		showUI.sprite = ui_Image[num];
	}

	public void MainGame()
	{
		SingletonOBJ<SceneSystem>._instence.SetSceneName("WorldMap");
		Time.timeScale = 1;
	}

	public void MainGo()
	{
		Time.timeScale = 1;
		SingletonOBJ<SceneSystem>._instence.SetSceneName("Main");
	}

	public void ShowMenu(bool _on)
	{
		// A null playCheck allows the menu; once the game has been given up, calls are ignored.
		if (playCheck == null || !playCheck.GetGameGiveUp())
		{
			menu.SetActive(_on);
			on = _on;
			if (_on)
			{
				Time.timeScale = 0f;
				// Opening registers btns[0] as the enter-button target; closing removes the last
				// registered one and saves the settings.
				SingletonOBJ<ConvenientFunction>._instence.AddEnterButtonFunc(btns[0]);
			}
			else if (!_on)
			{
				Time.timeScale = 1f;
				Singleton<UserData>._instence.SaveEtc();
				SingletonOBJ<ConvenientFunction>._instence.DelLastEnterButtonFunc(btns[0]);
				menuStop = 0;
			}
		}
	}

	public void CheckGiveUp(bool on)
	{
		CheckGiveMassage.SetActive(on);
	}

	public void SetGiveUp()
	{
		// 게임을 포기함.
		playCheck.GameGiveUp();
		// Unpauses without going through ShowMenu, so the menu's flag and enter-button binding
		// are cleared here.
		Time.timeScale = 1;
		menu.SetActive(false);
		on = false;
		SingletonOBJ<ConvenientFunction>._instence.DelLastEnterButtonFunc(btns[0]);

	}

	public void GameOver()
	{
		playCheck.GameEndOkeyButton();
	}

}
