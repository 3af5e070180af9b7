/*
 * Drives one mission slot on the mission map: it caches its child widgets in Awake, shows the
 * kind, sprite, name and HP passed to SetMission, and forwards taps to the ChoiceMission two
 * levels up. missionNum is the state the other methods share. 0 marks an empty slot, a negative
 * value shows the result check, and only a positive value lets a tap select the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One selectable mission slot on the map; the child order matters. Child 0 is the choice image, 1
/// is the HP bar, 2 holds the four position anchors, 3 is the o button and 4 is the destroyed mark.
/// </summary>
public class MissionObj : ButtonBase, IPointerDownHandler
{
    public Image choice;
    public int num; //고유 번호 0~ 4

    private ChoiceMission mission;

    public int missionNum; // 0~9 임무 번호 비밀 기지~로열 보급

    private ImageFill myHp; // 마을 체력

    private Image resultCheck;
    /// <summary>
    /// Anchored positions of the four anchors under child 2, read once in Awake; SetRandPosition
    /// moves the choice image to one of them, so its argument must be 0 to 3.
    /// </summary>
    private Vector3[] points;
    private RectTransform rectTransform;
    private RectTransform choiceRectTransform;

    private Transform contenst;
    private List<Transform> heads; // 부분미션 캐러터들 모음

    private Text missionName;

    private void Awake()
    {
        heads = new List<Transform>();
        points = new Vector3[4];
        for (int i = 0; i < 4; i++)
        {
           points[i] = transform.GetChild(2).GetChild(i).GetComponent<RectTransform>().anchoredPosition;
        }
        rectTransform = GetComponent<RectTransform>();
        choice = transform.GetChild(0).GetComponent<Image>();
        contenst = choice.transform.GetChild(1);
        choiceRectTransform = choice.GetComponent<RectTransform>();
        resultCheck = choice.transform.GetChild(0).GetComponent<Image>();
        // ChoiceMission must sit on this object's grandparent; without it, a tap on a slot with a
        // positive missionNum fails.
        mission = transform.parent.parent.GetComponent<ChoiceMission>();
        myHp = transform.GetChild(1).GetComponent<ImageFill>();
        missionName = transform.GetChild(0).GetChild(2).GetComponent<Text>();

    }

    private void Start()
    {

        Singleton<LanguageManager>._instence.GetFont(missionName);

    }


    public RectTransform MyPosition()
    {
        return rectTransform;
    }

    public void SetRandPosition(int num)
    {
        choiceRectTransform.anchoredPosition = points[num];
    }

    public void SetMission(int num, Sprite name, int cityHp, string _missionName)
    {
        // A slot whose city HP is 0 or less is left unchanged unless the kind is MainStage.
        if (cityHp > 0 || num == (int)Missions.MainStage)
        {
            transform.GetChild(3).gameObject.SetActive(false);//o버튼.
            missionNum = num;
            choice.sprite = name;
            myHp.SetFill(1, 2, cityHp);
            if(missionNum != 0)
                choice.gameObject.SetActive(true);
            if (missionNum < 0)
                resultCheck.gameObject.SetActive(true);
            if (missionNum > 0)
                resultCheck.gameObject.SetActive(false);

            missionName.text = _missionName;
            
            
            
            
        }
    }

    public void HpCheck(int cityHp, int destroyValue)
    {
        // The o button appears only on a Restoration slot that still has HP and that this damage
        // would bring to 0 or below; cityHp 10 with destroyValue 12 shows it. A slot already at 0
        // or below gets the destroyed mark instead.
        if(cityHp-destroyValue <= 0 && cityHp > 0 && missionNum==(int)Missions.RestorationOfFacilities)
        {
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else if(cityHp <= 0)
        {
            transform.GetChild(4).gameObject.SetActive(true);
        }
    }

    public void SetContents(Transform head)
    {
        heads.Add(head);
        head.SetParent(contenst);
        // SetParent keeps the world transform, which changes the local scale under a scaled
        // parent, so the scale is set back to 1.
        head.transform.localScale = Vector3.one;
    }

    public void SetDamageCity(int cityHp)
    {
        myHp.SetNextFill(cityHp);
    }

    public void SetCheckMission(Sprite check)
    {
        resultCheck.sprite = check;
        resultCheck.gameObject.SetActive(true);
    }

    public int GetMission()
    {
        return missionNum;
    }
    /// <summary>
    /// Hides the slot and its heads but keeps the heads in the list.
    /// </summary>
    public void ChoiceReset()
    {
        missionNum = 0;
        choice.gameObject.SetActive(false);
        for (int i =0; i < heads.Count; i++)
        {
            heads[i].gameObject.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        InputButton();
    }

    public override void InputButton()
    {
        if (missionNum > 0)//선택 시 부분미션 리스트
        {
            mission.ChoiceNum(num);
        }
    }
}
