/*
 * Runs the commander picking screen. Six slot objects are laid out by descending commander level,
 * and the player toggles up to two owned commanders as leaders, mirrored into
 * GameInfo.attendLeader and cmCount. Each pick or level-up refreshes a status panel for the most
 * recently picked commander, showing current and next-level stats and the gold cost of the next
 * level. LevelUp spends gold on that same commander and saves. PlayGame turns the first leader's
 * level into the mercenary allowance stored in GameInfo.hoidMercenary before switching scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceData : MonoBehaviour
{
    /// <summary>
    /// Slot components for the six commanders, indexed by commander number and taken from children
    /// 3 to 8 of this object.
    /// </summary>
    private Choice[] choices;
    /// <summary>
    /// Picked commanders in selection order, at most two; entry 0 is the first leader and the last
    /// entry is the one ShowState and LevelUp act on.
    /// </summary>
    private List<int> mainCommander;
    /// <summary>
    /// x holds each commander's level and y its original index, so after sorting by x each entry
    /// can still find its slot.
    /// </summary>
    private Vector2[] level;
    /// <summary>
    /// Slot positions captured before sorting; BuubleSort hands them out by level rank.
    /// </summary>
    private Vector3[] pts;

    public GameObject notCleck;
    public GameObject unitStatus;

    public Text statusExplanation;

    public Sprite[] selectImage;

    public Text gold;
    /// <summary>
    /// Number of leaders needed before the blocker is cleared: needC on restoration missions,
    /// otherwise 2.
    /// </summary>
    private int size;
    private UnitData unitData;
    private int holdCount;
    public TalkEvent2 talkEvent2;
    public Text leaderName;
    public Text cmLv_NeedGold;
    /// <summary>
    /// Cost last computed by ShowState; LevelUp charges this value, so it only has meaning after a
    /// commander has been shown.
    /// </summary>
    private int cmLvUpGold;
    private void Awake()
    {
        mainCommander = new List<int>();
        // Shared count of selected commanders, restarted for this screen and kept in step with
        // mainCommander by SetCharacter.
        Singleton<GameInfo>._instence.cmCount = 0;
        if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities)
            size = Singleton<UserData>._instence.customerData.needC;
        else
            size = 2;
        choices = new Choice[6];
        for (int i = 0; i < 6; i++)
        {
            choices[i] = transform.GetChild(i + 3).GetComponent<Choice>();
        }

        level = new Vector2[6];
        pts = new Vector3[6];
        statusExplanation = unitStatus.transform.GetChild(2).GetComponent<Text>();
        unitData = new UnitData();
        
    }

    // Start is called before the first frame update
    void Start()
    {
        int ownedCount = 0;
        for (int k = 0; k < 6; k++)
        {
            pts[k] = choices[k].transform.position;
            // Only x is sorted; y keeps k so the sorted entry still points at its slot.
            level[k].x = Singleton<UserData>._instence.customerData.cmData[k].cmLevel;
            level[k].y = k;

            // A cmCount of 1 marks an owned commander; only those get stats, a white image and a
            // selectable slot, and only they are counted for the talk event below.
            if (Singleton<UserData>._instence.customerData.cmData[k].cmCount == 1)
            {
                ownedCount++;
                unitData.SetData(Singleton<DataManager>._instence.unitDatas[k]);
                unitData.SetLevel(Singleton<UserData>._instence.customerData.cmData[k].cmLevel);
                // Owned commanders start this screen at full health for their level.
                Singleton<UserData>._instence.customerData.cmData[k].currentHp = unitData.maxHp;
                choices[k].SetImage(Color.white);
                choices[k].SetHaveChar(true, Singleton<UserData>._instence.customerData.cmData[k].use, (int)level[k].x);
            }
        }

        BuubleSort();
        Singleton<LanguageManager>._instence.GetFont(gold);
        Singleton<LanguageManager>._instence.GetFont(statusExplanation); Singleton<LanguageManager>._instence.GetFont(leaderName);
        gold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : " + Singleton<UserData>._instence.customerData.gold.ToString();
        // Mercenary allowance is cleared so it stays 0 unless PlayGame sets it from a chosen
        // leader.
        Singleton<GameInfo>._instence.hoidMercenary = 0;
        
        // Talk event 14 plays only when exactly two commanders are owned.
        if (ownedCount == 2)
            talkEvent2.SetEvent(14, 0, null);
            
        // -1 marks an empty leader seat; SetCharacter uses this to decide whether the status panel
        // is shown.
        Singleton<GameInfo>._instence.attendLeader[0] = -1;
        Singleton<GameInfo>._instence.attendLeader[1] = -1;
        unitStatus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles commander num: an unselected one is added as the next leader, a selected one is
    /// removed, and a click that fits neither case changes nothing.
    /// </summary>
    public void SetCharacter(int num)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        if (mainCommander.Count < 3)
        {
            // Selecting needs a free seat (fewer than two) and cmCount not yet at size, so with a
            // needC of 1 only one leader can be taken.
            if (!mainCommander.Contains(num) && mainCommander.Count < 2 && Singleton<GameInfo>._instence.cmCount != size)
            {
                mainCommander.Add(num);
                Singleton<GameInfo>._instence.attendLeader[mainCommander.Count - 1] = num;
                choices[num].SetColor(selectImage[mainCommander.Count - 1], true);
                ShowState();
                Singleton<GameInfo>._instence.cmCount++;
                // Outside restoration missions the first pick clears the blocker; on restoration
                // missions it clears only once cmCount reaches size.
                if (notCleck.activeInHierarchy && Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber != (int)Missions.RestorationOfFacilities)
                {
                    notCleck.SetActive(false); 
                } else if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities && Singleton<GameInfo>._instence.cmCount == size)
                {
                    notCleck.SetActive(false);
                }
                   
            }
            else if (mainCommander.Contains(num) == true)
            {
                // Seat and highlight are cleared by the removed commander's position before Remove
                // shifts the list.
                Singleton<GameInfo>._instence.attendLeader[mainCommander.IndexOf(num)] = -1;
                choices[num].SetColor(selectImage[mainCommander.IndexOf(num)], false);
                mainCommander.Remove(num);
                // A remaining leader moves to seat 0: with picks 3 then 5, dropping 3 leaves
                // attendLeader as [5, -1] and gives 5 the first highlight.
                if (mainCommander.Count == 1)
                {
                    Singleton<GameInfo>._instence.attendLeader[1] = -1;
                    Singleton<GameInfo>._instence.attendLeader[mainCommander.Count - 1] = mainCommander[0];
                    choices[mainCommander[0]].SetColor(selectImage[0], true);
                    ShowState();
                }

                Singleton<GameInfo>._instence.cmCount--;
                // The blocker returns when no leader is left, or on restoration missions when
                // fewer than size remain.
                if (mainCommander.Count == 0)
                    notCleck.SetActive(true);
                if (Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].missionNumber == (int)Missions.RestorationOfFacilities && Singleton<GameInfo>._instence.cmCount < size)
                    notCleck.SetActive(true);

            }
            // The status panel shows while any seat is filled and hides once both seats are -1.
            if (Singleton<GameInfo>._instence.attendLeader[0] >= 0 || Singleton<GameInfo>._instence.attendLeader[1] >= 0)
            {
                if(!unitStatus.activeInHierarchy)
                    unitStatus.SetActive(true);
            }
                
            if (Singleton<GameInfo>._instence.attendLeader[0] == -1 && Singleton<GameInfo>._instence.attendLeader[1] == -1 && unitStatus.activeInHierarchy)
                unitStatus.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the status panel for the last entry of mainCommander, reading its level from save data
    /// and its stats through unitData.
    /// </summary>
    private void ShowState()
    {
        // Next-level cost is 100 + 5 × level²; level 3 costs 100 + 45 = 145 gold.
        cmLvUpGold = 100 + Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel * Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel * 5;
        cmLv_NeedGold.text = cmLvUpGold.ToString();
        unitData.SetData(Singleton<DataManager>._instence.unitDatas[mainCommander[mainCommander.Count - 1]]);
        unitData.SetLevel(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel);
        holdCount = SetHold(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel);
        leaderName.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Leader" + (unitData.skilleType + 1).ToString());
        // Each stat that grows with level is shown as current ▶ next, with the next value computed
        // for level + 1.
        statusExplanation.text =
                        ((int)unitData.maxHp).ToString() + "<color=#b02428> ▶ " + ((int)unitData.GetNextHp(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel + 1)).ToString() + "</color>" + System.Environment.NewLine +
                        Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType.ToString()) + System.Environment.NewLine +
                        ((int)unitData.minDamage).ToString() + "-" + ((int)unitData.maxDamage).ToString() + "<color=#b02428> ▶ " +
                        ((int)unitData.GetNextMinDamage(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel + 1)).ToString() + "-" +
                        ((int)unitData.GetNextMaxDamage(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel + 1)).ToString() + "</color>" + System.Environment.NewLine +
                        ((int)unitData.moveSpeed).ToString() + System.Environment.NewLine +
                        ((int)unitData.jumpPower).ToString() + System.Environment.NewLine +
                        Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles" + (unitData.skilleType % 6 + 1).ToString()) + System.Environment.NewLine +
                        holdCount.ToString() + "<color=#b02428> ▶ " + SetHold(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel + 1).ToString() + "</color>";
        // Showing a commander also resets its saved current HP to the max HP of its level.
        Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].currentHp = unitData.maxHp;

        // Plays the commander's voice clip, named from GameInfo.commdersName plus "_go".
        SingletonOBJ<SoundSystem>._instence.PlayUISound(GameInfo.commdersName[mainCommander[mainCommander.Count - 1]] + "_go");
    }



    /// <summary>
    /// Buys one level for the last picked commander at the cost ShowState computed; with too little
    /// gold nothing changes.
    /// </summary>
    public void LevelUp()
    {
        if (Singleton<UserData>._instence.customerData.gold >= cmLvUpGold)
        {
            Singleton<UserData>._instence.customerData.gold -= cmLvUpGold;
            Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel++;
            // possessCount follows the SetHold band of the new level.
            Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].possessCount = SetHold(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel);
            gold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : " + Singleton<UserData>._instence.customerData.gold.ToString();
            choices[mainCommander[mainCommander.Count - 1]].SetLevel(Singleton<UserData>._instence.customerData.cmData[mainCommander[mainCommander.Count - 1]].cmLevel);

            // Saving comes before ShowState, which then recomputes the cost and stats for the
            // following level.
            Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);
            ShowState();

            
        }
        
    }

    /// <summary>
    /// Orders slots by commander level, highest first, and moves each slot to the position of its
    /// rank.
    /// </summary>
    private void BuubleSort()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 5 - i; j++)
            {
                // Strict < never swaps equal levels, so ties keep commander order; levels
                // [1,4,4,0,0,0] put commander 1 first, then 2, then 0.
                if (level[j].x < level[j + 1].x)
                {
                    Vector2 temp = level[j];
                    level[j] = level[j + 1];
                    level[j + 1] = temp;                
                }
            }
        }
        // Slot of the i-th highest commander goes to the i-th position captured in pts.
        for(int i = 0; i < 6; i++)
        {
            choices[(int)level[i].y].transform.position = pts[i];
        }
    }

    /// <summary>
    /// Stores the mercenary allowance from the first leader's level, leaving it 0 with no leader,
    /// then loads the scene called name.
    /// </summary>
    public void PlayGame(string name)
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        if(mainCommander.Count > 0)
        {
            holdCount = SetHold(Singleton<UserData>._instence.customerData.cmData[mainCommander[0]].cmLevel);
            Singleton<GameInfo>._instence.hoidMercenary = holdCount;
        }
            
        SingletonOBJ<SceneSystem>._instence.SetSceneName(name);
    }

    /// <summary>
    /// Maps a commander level to a mercenary allowance: up to 2 gives 2, 3–6 gives 3, 7–12 gives 4,
    /// 13–20 gives 5, 21 and above gives 6; level 10 gives 4.
    /// </summary>
    private int SetHold(int cLevel)
    {
        int count = 2;

        if (cLevel <= 2)
            count = 2;
        else if (cLevel >= 3 && cLevel <= 6)
            count = 3;
        else if (cLevel >= 7 && cLevel <= 12)
            count = 4;
        else if (cLevel >= 13 && cLevel <= 20)
            count = 5;
        else if (cLevel >= 21)
            count = 6;

        return count;
    }
}
