/*
 * Runs the squad screen for six mercenary slots. Start reads each slot's level and ownership from
 * the saved customer data, marks owned slots, then reorders the slots on screen by level. Choosing
 * a slot toggles a highlight and the status panel, which shows the unit's stats with a next-level
 * preview. LevelUp spends gold at the price the last ShowState computed, saves, refreshes the
 * panel and feeds the highest level into achievement 4.
 */
using UnityEngine;
using UnityEngine.UI;


public class OwnSqud : MonoBehaviour {

	OwnChoice[] choices;
	public GameObject unitStatus;
	// 버튼 선택시 필요한 정보만 띄우는script , 6개 return uint data 만들어서 정보 활용
	Text statusExplanation;
	public Text gold;
	public Text cmLv_NeedGold;
	int cmLvUpGold;
	UnitData unitData;
	/// <summary>
	/// Pairs a slot's level with its index so the index survives the sort in BuubleSort.
	/// </summary>
	Vector2[] level;//x-> level, y-> num
	Vector3[] pts;
	int choiceNum;
	Image choiceImage;
	/// <summary>
	/// -1 means no slot is selected, so the next choice always opens the panel.
	/// </summary>
	int previousNum;
	public Text leaderName;

	void Awake () {
		// Children 0 to 5 must be the slots and child 6 the highlight image.
		choices = new OwnChoice[6];
		for (int i = 0; i < 6; i++)
		{
			choices[i] = transform.GetChild(i).GetComponent<OwnChoice>();
		}
		choiceImage = transform.GetChild(6).GetComponent<Image>();
		level = new Vector2[6];
		pts = new Vector3[6];
		statusExplanation = unitStatus.transform.GetChild(2).GetComponent<Text>();
		unitData = new UnitData();
	}
	void Start()
	{
		for (int i = 0; i < 6; i++)
		{
			// Positions are captured before BuubleSort moves the slots, so pts keeps the original
			// layout order.
			pts[i] = choices[i].transform.position;
			level[i].x = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
			level[i].y = i;
			// Only slots with cmCount of 1 are shown as owned; the rest keep their default look.
			if (Singleton<UserData>._instence.customerData.cmData[i].cmCount == 1)
			{
				choices[i].SetImage(Color.white);
				choices[i].SetHaveChar(true, Singleton<UserData>._instence.customerData.cmData[i].use, (int)level[i].x);
			}
				
		}
		BuubleSort();
		Singleton<LanguageManager>._instence.GetFont(gold);
		Singleton<LanguageManager>._instence.GetFont(leaderName);		Singleton<LanguageManager>._instence.GetFont(statusExplanation);

		gold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : "+ Singleton<UserData>._instence.customerData.gold.ToString();
		Singleton<GameInfo>._instence.hoidMercenary = 0;
		previousNum = -1;
		unitStatus.gameObject.SetActive(false);
	}
	public void ChoiceSqud(int num)
	{
		choiceNum = num;
		choiceImage.transform.position = choices[num].transform.position;
			// ShowState runs even when the same slot is chosen again, just before the panel is
			// hidden.
			ShowState();

		if (choiceNum == previousNum)
		{
			unitStatus.SetActive(false);
			choiceImage.gameObject.SetActive(false);
			previousNum = -1;
		}
		else if (choiceNum!=previousNum)
		{
			unitStatus.SetActive(true);
			choiceImage.gameObject.SetActive(true);
			previousNum = choiceNum;
		}

	}
	void ShowState()
	{
		// Price grows with the square of the level: at level 3 it is 100 + 3*3*5 = 145.
		cmLvUpGold = 100 + Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel * 
			Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel*5; 
		cmLv_NeedGold.text = cmLvUpGold.ToString();
		unitData.SetData(Singleton<DataManager>._instence.unitDatas[choiceNum]);//현재 3개 1인 3인 5인 기준으로 내가 장착한 유닛의 상태 정보 출력 , cmCount에 따라 다르게 출력
		unitData.SetLevel(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel);
		leaderName.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader" + (unitData.skilleType+1).ToString());
		// Lines are HP, gun type, damage range, move speed, jump power, skill and hold count. HP,
		// damage and hold count are each followed by their next-level value, and all numbers are
		// cut to int.
		statusExplanation.text = ((int)unitData.maxHp).ToString() + "<color=#b02428> ▶ " +
			((int)unitData.GetNextHp(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel+1)).ToString()+"</color>" + System.Environment.NewLine +
			Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType.ToString()) + System.Environment.NewLine +
			((int)unitData.minDamage).ToString() + "-" + ((int)unitData.maxDamage).ToString() + "<color=#b02428> ▶ " +
			((int)unitData.GetNextMinDamage(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel + 1)).ToString() + "-" +
			((int)unitData.GetNextMaxDamage(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel + 1)).ToString() +"</color>" + System.Environment.NewLine +
			((int)unitData.moveSpeed).ToString() + System.Environment.NewLine+
			((int)unitData.jumpPower).ToString() + System.Environment.NewLine +
			Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles" + (unitData.skilleType%6+1).ToString()) + System.Environment.NewLine +
			SetHold(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel).ToString()+ "<color=#b02428> ▶ " +
			SetHold(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel+1) + "</color>";

	}
	void BuubleSort()
	{ 
		// Sorts by level, highest first; equal levels never swap because only a strictly smaller
		// left level does.
		for (int i = 0; i < 6; ++i)
		{
			for (int j = 0; j < 5 - i; ++j)
			{
				if (level[j].x < level[j + 1].x)
				{
					Vector2 v = level[j];
					level[j] = level[j+1];
					level[j + 1] = v;
				}
			}
		}
		for (int i = 0; i < 6; i++)
		{
			// Screen position i receives the i-th highest slot; e.g. levels 1,5,3,0,0,0 put slot 1
			// first, slot 2 second and slot 0 third.
			choices[(int)level[i].y].transform.position = pts[i] ;
		}
	}
		
	public void LevelUp()
	{
		// cmLvUpGold is set by ShowState, so a slot must have been chosen first; exactly enough
		// gold is accepted.
		if (Singleton<UserData>._instence.customerData.gold >= cmLvUpGold)
		{
			Singleton<UserData>._instence.customerData.gold -= cmLvUpGold;
			Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel += 1;
			Singleton<UserData>._instence.customerData.cmData[choiceNum].possessCount = SetHold(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel);
			gold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : "+ Singleton<UserData>._instence.customerData.gold.ToString();
			choices[choiceNum].SetLevel(Singleton<UserData>._instence.customerData.cmData[choiceNum].cmLevel);
			Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);
			ShowState();

			//용병 레벨 업 관련 연산
			if (!Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].achieve)
			{
				int max = -1;
				for (int i = 0; i < 6; i++)
				{
					if (Singleton<UserData>._instence.customerData.cmData[i].cmLevel > max || max == -1)
					{
						max = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
					}
				}
				// The achievement condition is only ever raised, up to the highest slot level.
				if (Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].condition < max)
				{
					Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[4].condition = max;
				}
				Singleton<AchieveMentManager>._instence.SaveAchieveMent();
				SingletonOBJ<AchieveMent>._instence.CheckAchieveMentRookie();
			}
		}
	}
	int SetHold(int cLevel)
	{
		// Maps level to hold count: up to 2 gives 2, 3-6 gives 3, 7-12 gives 4, 13-20 gives 5, and
		// 21 and up gives 6; e.g. level 7 gives 4.
		int temp = 2;
		if (cLevel <= 2)
			temp = 2;
		else if((cLevel>=3)&&(cLevel<=6))
			temp = 3;
		else if ((cLevel >= 7) && (cLevel <= 12))
			temp = 4;
		else if ((cLevel >= 13) && (cLevel <= 20))
			temp = 5;
		else if (cLevel >= 21)
			temp = 6;
		return temp;
	}
}
