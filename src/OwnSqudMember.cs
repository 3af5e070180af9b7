/*
 * Shows the status panel for a chosen squad member. ChoiceSqud moves and reparents the highlight
 * onto the tapped transform and fills the panel through ShowState. If the same member is chosen
 * twice in a row, it then turns the panel and highlight off.
 */
using UnityEngine;
using UnityEngine.UI;


public class OwnSqudMember : MonoBehaviour {

	public GameObject unitStatus;
	Text statusExplanation;
	UnitData unitData;
	int choiceNum;
	Image choiceImage;
	/// <summary>
	/// -1 means nothing is selected, so the first choice always opens the panel.
	/// </summary>
	int previousNum = -1;
	public Text memberName;
	
	void Awake () {

		choiceImage = transform.GetChild(0).GetComponent<Image>();
		statusExplanation = unitStatus.transform.GetChild(2).GetComponent<Text>();
		unitData = new UnitData();
	}
	void Start()
	{
		unitStatus.gameObject.SetActive(false);
		Singleton<LanguageManager>._instence.GetFont(memberName);
		Singleton<LanguageManager>._instence.GetFont(statusExplanation);
	}
	public void ChoiceSqud(Transform t,int num, int type)
	{

		choiceNum = num;

		choiceImage.transform.position = t.position;
		// Parenting the highlight to the tapped item keeps it on that item if the item moves.
		choiceImage.transform.SetParent(t);
		ShowState(num,type);
		if (choiceNum == previousNum)
		{
			unitStatus.SetActive(false);
			choiceImage.gameObject.SetActive(false);
			previousNum = -1;
		}
			
		else if (choiceNum != previousNum)
		{
			unitStatus.SetActive(true);
			choiceImage.gameObject.SetActive(true);
			previousNum = choiceNum;
		}

	}

	void ShowState(int num, int type)
	{
		// Member stats come from the unitDatas entries after the six that OwnSqud reads, offset by
		// type; the level comes from msData.
		unitData.SetData(Singleton<DataManager>._instence.unitDatas[type + 6]);//현재 3개 1인 3인 5인 기준으로 내가 장착한 유닛의 상태 정보 출력 , cmCount에 따라 다르게 출력
		unitData.SetLevel(Singleton<UserData>._instence.customerData.msData[num].msLevel);
		// The name set is chosen by msCount parity together with nameNumber.
		memberName.text = Singleton<LanguageManager>._instence.GetNames(Singleton<UserData>._instence.customerData.msData[num].msCount%2, Singleton<UserData>._instence.customerData.msData[num].nameNumber);
		statusExplanation.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Jop"+(unitData.skilleType%6 + 1).ToString()) + System.Environment.NewLine +
			((int)unitData.maxHp).ToString() + System.Environment.NewLine +
			Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType.ToString()) + System.Environment.NewLine +
			((int)unitData.minDamage).ToString() + "-" + ((int)unitData.maxDamage).ToString() + System.Environment.NewLine +
			((int)unitData.moveSpeed).ToString() + System.Environment.NewLine +
			((int)unitData.jumpPower).ToString() + System.Environment.NewLine +
			Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles" +(unitData.skilleType%6 +1).ToString());
		unitStatus.SetActive(true);
	}
	void OnDisable()
	{
	}
}
