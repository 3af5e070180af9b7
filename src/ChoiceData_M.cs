/*
 * Runs the mercenary picking screen. Clicking a mercenary puts its marker in the first free slot
 * among the first size slots, clicking it again removes it, and each change is written into
 * GameInfo.mercenaryChoiceinfo and msCount. size comes from GameInfo.hoidMercenary, which
 * ChoiceData.PlayGame sets from the first leader's level. On restoration missions size is needM
 * instead, and a blocker stays up until exactly size mercenaries are chosen. A stack of recent
 * picks decides which mercenary the status panel shows after a removal, and PlayGame picks the
 * next scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceData_M : MonoBehaviour
{
    /// <summary>
    /// Marker images under child 3; index i here lines up with choiceNum[i] and
    /// mercenaryChoiceinfo[i].
    /// </summary>
    private Image[] choiceImage;  
    /// <summary>
    /// Number of filled slots, shown as (count/size).
    /// </summary>
    private int choiceCount;
    /// <summary>
    /// Mercenary index held in each slot, -1 when empty.
    /// </summary>
    private int[] choiceNum;
    private int size;

    public GameObject unitStatus;
    private Text statusExplanation;
    private UnitData unitData;
    /// <summary>
    /// Picks as (mercenary index, unit type), newest on top; the status panel shows the top entry.
    /// </summary>
    public Stack<Vector2Int> previousNum;

    public Text gold;
    /// <summary>
    /// Child 5, shown on restoration missions until the required count is met.
    /// </summary>
    private GameObject bloack;

    public Text possessCount;
    public TalkEvent2 talkEvent2;
    public Text memberName;
    private void Awake()
    {
        Singleton<UnitManager>._instence.ClearList();

        Singleton<GameInfo>._instence.msCount = 0;
        bloack = transform.GetChild(5).gameObject;
        size = Singleton<GameInfo>._instence.hoidMercenary;
        if(Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities)
        {
            bloack.SetActive(true);
            size = Singleton<UserData>._instence.customerData.needM;
        }
        choiceNum = new int[6];
        choiceImage = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            choiceImage[i] = transform.GetChild(3).GetChild(i).GetComponent<Image>();
            choiceNum[i] = -1;
        }
        statusExplanation = unitStatus.transform.GetChild(2).GetComponent<Text>();

        previousNum = new Stack<Vector2Int>();

        possessCount.text = "(0/" + size.ToString() + ")";

        int mercenaryCount = Singleton<UserData>._instence.customerData.msData.Count;

        unitData = new UnitData();
        for(int i = 0; i < mercenaryCount; i++)
        {
            // Mercenary unit data sits after the six commanders in unitDatas, hence the +6; each
            // owned mercenary starts at full HP for its level.
            unitData.SetData(Singleton<DataManager>._instence.unitDatas[Singleton<UserData>._instence.customerData.msData[i].msCount + 6]);
            unitData.SetLevel(Singleton<UserData>._instence.customerData.msData[i].msLevel);
            Singleton<UserData>._instence.customerData.msData[i].currentHp = unitData.maxHp;
        }
        

    }

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < 6; i++)
        {
            // Clears all six GameInfo slots so earlier choices do not carry over; num is left as
            // it was.
            Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].life = false;
            Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].type = -1;
        }


        if (Singleton<UserData>._instence.customerData.msData.Count > 0)
            talkEvent2.SetEvent(15, 0, null);

        Singleton<LanguageManager>._instence.GetFont(gold); Singleton<LanguageManager>._instence.GetFont(memberName); Singleton<LanguageManager>._instence.GetFont(statusExplanation); Singleton<LanguageManager>._instence.GetFont(possessCount);
        gold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : " + Singleton<UserData>._instence.customerData.gold.ToString();
    }

    /// <summary>
    /// Toggles mercenary num: if it holds a slot it is removed, otherwise it is placed in the first
    /// free slot within size, if any.
    /// </summary>
    public void SetChacracter(Vector3 pt, int num, Transform t, int charType)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        int flag = -1;
        for(int i = 0; i < size; i++)
        {
            if(choiceNum[i] == num)
            {
                // Takes the deselected troop out of the stack; the panel shows whatever is then on top.
                previousNum = new Stack<Vector2Int>(previousNum.Where(p => p.x != num).Reverse());
                if (previousNum.Count > 0)
                {
                    ShowState(previousNum.Peek().x, previousNum.Peek().y);
                }
                else if (previousNum.Count == 0 && unitStatus.activeInHierarchy == true)
                    unitStatus.SetActive(false);

                // flag 0 marks a removal so the placing branch below is skipped.
                flag = 0;
                choiceImage[i].gameObject.SetActive(false);
                choiceNum[i] = -1;
                choiceCount--;
                possessCount.text = "(" + choiceCount.ToString() + "/" + size.ToString() + ")";
                Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].type = -1;
                Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].num = -1;
                Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].life = false;
                Singleton<GameInfo>._instence.msCount--;
                if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities && choiceCount < size)
                    bloack.SetActive(true);
            }
        }
        if (flag == -1)
        {
            // First empty slot gets num; with all size slots filled, flag stays -1 and the loop
            // below places nothing.
            for (int i = 0; i < size; i++)
            {
                if (choiceNum[i] == -1)
                {
                    choiceNum[i] = num;
                    flag = 1;
                    break;
                }
            }

            if (choiceCount < 6)
            {
                for (int i = 0; i < size; i++)
                {
                    // Uses the first hidden marker; flag == 1 ensures a slot number was claimed
                    // above.
                    if (!choiceImage[i].gameObject.activeInHierarchy && flag == 1)
                    {
                        // The panel is switched on here only for the first pick; ShowState also
                        // activates it.
                        if(previousNum.Count == 0)
                            unitStatus.SetActive(true);
                        previousNum.Push(new Vector2Int(num, charType));
                        ShowState(num, charType);
                        choiceCount++;
                        possessCount.text = "(" + choiceCount.ToString() + "/" + size.ToString() + ")";
                        // Marker moves to the clicked point and is reparented under t.
                        choiceImage[i].transform.position = pt;
                        choiceImage[i].gameObject.SetActive(true);
                        choiceImage[i].transform.SetParent(t);
                        Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].type = charType;
                        Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].num = num;
                        Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].life = true;
                        Singleton<GameInfo>._instence.msCount++;
                        // On restoration missions the blocker drops only when choiceCount equals
                        // size.
                        if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities && choiceCount == size)
                            bloack.SetActive(false);
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Fills the panel for mercenary num of unit type type, sets its name through GetNames and
    /// resets its saved HP to its level's max.
    /// </summary>
    private void ShowState(int num, int type)
    {

        unitData.SetData(Singleton<DataManager>._instence.unitDatas[type + 6]);
        unitData.SetLevel(Singleton<UserData>._instence.customerData.msData[num].msLevel);
        memberName.text = Singleton<LanguageManager>._instence.GetNames(Singleton<UserData>._instence.customerData.msData[num].msCount % 2, Singleton<UserData>._instence.customerData.msData[num].nameNumber);
        statusExplanation.text =

                        Singleton<LanguageManager>._instence.GetLocalizedValue("Jop" + (unitData.skilleType % 6 + 1).ToString()) + System.Environment.NewLine +
                        ((int)unitData.maxHp).ToString() + System.Environment.NewLine +
                        Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType.ToString()) + System.Environment.NewLine +
                        ((int)unitData.minDamage).ToString() + "-" + ((int)unitData.maxDamage).ToString() + System.Environment.NewLine +
                        ((int)unitData.moveSpeed).ToString() + System.Environment.NewLine +
                        ((int)unitData.jumpPower).ToString() + System.Environment.NewLine +
                        Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles" + (unitData.skilleType % 6 + 1).ToString());
        unitStatus.SetActive(true);

        Singleton<UserData>._instence.customerData.msData[num].currentHp = unitData.maxHp;
    }
    

    public void PlayGame()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        // On the main stage with missionCount at 10 and event scene 23 not yet seen, the event
        // scene plays first; otherwise the play scene loads.
        if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.MainStage && Singleton<UserData>._instence.customerData.missionCount == 10 && !Singleton<UserData>._instence.eventScene[23].event_Scene)
        {
            SingletonOBJ<SceneSystem>._instence.SetSceneName("EventScene");
        }
        else
        {
            SingletonOBJ<SceneSystem>._instence.GoPlayScene();
        }
            
    }
    /// <summary>
    /// Goes straight to the named scene without the event check.
    /// </summary>
    public void PlayGame(string name)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        SingletonOBJ<SceneSystem>._instence.SetSceneName(name);
    }
}
