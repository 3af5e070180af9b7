/*
 * Builds the text, numbers and layout of the mission info panel for one map slot, keyed by a
 * mission kind number in which -1 and -2 stand for Clear and Fail. Every per-slot value is read
 * from Singleton<UserData>._instence.worldDatas[orderNum], so orderNum must be set before any of
 * these calls. Explanation returns the label column and fills unitZip, ShowMInfo returns the
 * matching value column line by line, SetTextPosition places and switches on the widgets for that
 * kind, and ShowOff switches them off again. DestroyedCity rolls a random damage number per kind,
 * and BossTypeValue maps a boss index to a small weight.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionInfo : MonoBehaviour {
    /// <summary>
    /// Scratch string shared by Explanation and ShowMInfo; every branch of both overwrites it
    /// before it is returned, so no text carries over from an earlier kind.
    /// </summary>
    private string mission_Explanation;
    public UnitZip unitZip;
    /// <summary>
    /// Index into worldDatas for the slot this panel describes; an out-of-range value makes every
    /// read of worldDatas in this class throw.
    /// </summary>
    public int orderNum;
    public Text missionName;
    public Text missionExplanation;
    public Text missionShow;
    public RectTransform missionMostersObj;
    public RectTransform missionTargetObj;
    public RectTransform missionNameObj;
    public RectTransform missionExplanationObj;
    /// <summary>
    /// Index 0 shows the current city HP and index 1 the HP after restoration, both set in
    /// SetTextPosition; they share one parent object that is shown and hidden as a unit.
    /// </summary>
    public ImageFill[] cityRecovery;
    public Text supplyGold;
    public Text monsterName;
    public Text myGold;
    public Text myDay;
    /// <summary>
    /// Reused for every placement; assigning it to anchoredPosition, which is a Vector2, drops z.
    /// </summary>
    private Vector3 pt;

    /// <summary>
    /// Maps a kind number to a localized title. -1 and -2 are checked before any Missions value,
    /// and a number matching no case gets the fixed English text "Sub Mission" rather than a
    /// localized one.
    /// </summary>
    public string MissionName(int num)
    {
        string missionName;

        if (num == -1)
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Clear");
        }
        else if (num == -2)
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Fail");
        }
        else if(num == (int)Missions.MainStage)// 비밀 기지
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Secret Base Assault Operation");
        }
        else if(num == (int)Missions.BigMonster) // 대형 괴수
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Giant Monster Suppression Operation");
        }
        else if (num == (int)Missions.Monsters) //떼 괴수
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Operation to suppress a herd of monsters");
        }
        else if (num == (int)Missions.Terrorist) // 적
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Terrorist suppression operation");
        }
        else if (num == (int)Missions.RestorationOfFacilities) // 복구
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Facility Recovery Operation");
        }
        else if (num == (int)Missions.RescueCommander) // 사령관
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Squad leader rescue operation");
        }
        else if( num == (int)Missions.MaterialSupply) // 보급
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Supply operation");
        }
        else if( num == (int)Missions.RescueMercenary) // 구조대
        {
            missionName = Singleton<LanguageManager>._instence.GetLocalizedValue("Squad rescue operation");
        }
        else //서브
        {
            missionName = "Sub Mission";
        }
        return missionName;
    }

    /// <summary>
    /// Same kinds as MissionName, but MainStage uses the key "Mission1". -1, -2 and unknown numbers
    /// get the literal text "Null", not a null reference.
    /// </summary>
    public string MissionKind(int num)
    {
        string missionEx;

        if(num == (int)Missions.MainStage)
        {
            //뻔한 설명
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Mission1");
        }
        else if (num == (int)Missions.BigMonster) // 대형 괴수
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Giant Monster Suppression Operation");
        }
        else if (num == (int)Missions.Monsters) //떼 괴수
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Operation to suppress a herd of monsters");
        }
        else if (num == (int)Missions.Terrorist) // 적
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Terrorist suppression operation");
        }
        else if (num == (int)Missions.RestorationOfFacilities) // 복구
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Facility Recovery Operation");
        }
        else if (num == (int)Missions.RescueCommander) // 사령관
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Squad leader rescue operation");
        }
        else if (num == (int)Missions.MaterialSupply) // 보급
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Supply operation");
        }
        else if (num == (int)Missions.RescueMercenary) // 구조대
        {
            missionEx = Singleton<LanguageManager>._instence.GetLocalizedValue("Squad rescue operation");
        }
        else
        {
            missionEx = "Null";
        }

        return missionEx;
    }

    /// <summary>
    /// Returns the label column, one label per line joined with Environment.NewLine, so each line
    /// sits beside the value at the same line in ShowMInfo. For the kinds that show units it also
    /// calls unitZip.TogetherUnit with the slot's monsterTypes, so this call changes the unit
    /// display as well as returning text.
    /// </summary>
    public string Explanation(int num)
    {
        switch (num)
        {
            case (int)Missions.MainStage:
                // The MainStage label is rich text, and ShowMInfo wraps the MainStage value in the
                // same size tag so both columns render at the same size.
                mission_Explanation = "<size=90>Part.</size>";//돌아가는 횟수
                break;
            case (int)Missions.BigMonster:
                mission_Explanation = Singleton<LanguageManager>._instence.GetLocalizedValue("Rating (Size)") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Urban Destruction Index");//난이도 타겟총수 도시파괴 수치
                // BigMonster, Terrorist and RescueCommander pass a count of 1, Monsters passes
                // enemyInfo.enemyCount and RescueMercenary passes targetCount.
                unitZip.TogetherUnit(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes, 1, 18);
                break;

            case (int)Missions.Monsters:
                mission_Explanation = Singleton<LanguageManager>._instence.GetLocalizedValue("Monster population") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Urban Destruction Index");//괴수총수 난이도 타겟총수 도시파괴 수치
                unitZip.TogetherUnit(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes, Singleton<UserData>._instence.worldDatas[orderNum].enemyInfo.enemyCount, 18);
                break;
            case (int)Missions.Terrorist:
                mission_Explanation = Singleton<LanguageManager>._instence.GetLocalizedValue("Enemy personnel") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Level") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Urban Destruction Index");//적 총수 단계 도시파괴 수치
                unitZip.TogetherUnit(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes, 1, 12);
                break;
            case (int)Missions.RestorationOfFacilities:
                // Four label lines, while ShowMInfo fills only lines three and four; the two HP
                // lines get their numbers from the cityRecovery bars that SetTextPosition fills.
                mission_Explanation = Singleton<LanguageManager>._instence.GetLocalizedValue("Current City HP") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Restoration City HP") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Necessary squad leader") + System.Environment.NewLine + Singleton<LanguageManager>._instence.GetLocalizedValue("Necessary squad member"); //도시 회복 지금 수치, 도시 회복 완료 수치, 필요 사령관, 필요 대원
                break;
            case (int)Missions.RescueCommander:
                // No label lines here; ShowMInfo writes the commander's name into monsterName
                // instead.
                mission_Explanation = ""; //무슨 사령관 (경호)
                unitZip.TogetherUnit(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes, 1, 0);
                break;
            case (int)Missions.MaterialSupply:
                mission_Explanation = ""; // 식량 획득 (변경 값)
                break;
            case (int)Missions.RescueMercenary:
                mission_Explanation = Singleton<LanguageManager>._instence.GetLocalizedValue("Number of squad members");//NPC총수
                unitZip.TogetherUnit(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes, Singleton<UserData>._instence.worldDatas[orderNum].targetCount, 6);
                break;
            default:
                mission_Explanation = "";
                break;
        }

        return mission_Explanation;
    }

    /// <summary>
    /// Lays out the panel for one kind by moving the name, explanation and monster rectangles to
    /// fixed anchored y offsets and switching on the extra widgets that kind needs; a number
    /// matching no case changes nothing. Everything switched on here is switched off by ShowOff
    /// with the same number, so the two calls go in pairs.
    /// </summary>
    public void SetTextPosition(int num)
    {
        // gold and count are used only by the MaterialSupply case.
        int gold = 0;
        int count = 0;

        switch (num)
        {
            // MainStage only moves the name and explanation and switches on no extra widget.
            case (int)Missions.MainStage:
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, -30, 0);
                missionExplanationObj.anchoredPosition = pt;
                break;
            case (int)Missions.BigMonster:
                // BigMonster, Monsters, Terrorist and RescueMercenary share one layout: name at
                // 180, explanation at 125 and the monster block at -135.
                missionTargetObj.gameObject.SetActive(true);
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, 125, 0);
                missionExplanationObj.anchoredPosition = pt;
                pt.Set(0, -135, 0);
                missionMostersObj.anchoredPosition = pt;
                break;
            case (int)Missions.Monsters:
                missionTargetObj.gameObject.SetActive(true);
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, 125, 0);
                missionExplanationObj.anchoredPosition = pt;
                pt.Set(0, -135, 0);
                missionMostersObj.anchoredPosition = pt;
                break;
            case (int)Missions.Terrorist:
                missionTargetObj.gameObject.SetActive(true);
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, 125, 0);
                missionExplanationObj.anchoredPosition = pt;
                pt.Set(0, -135, 0);
                missionMostersObj.anchoredPosition = pt;
                break;
            // Restoration moves the explanation down to 35 and shows the two HP bars instead of
            // the target block.
            case (int)Missions.RestorationOfFacilities:

                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, 35, 0);
                missionExplanationObj.anchoredPosition = pt;
                cityRecovery[0].transform.parent.gameObject.SetActive(true);
                cityRecovery[0].SetFill(1, 2, Singleton<UserData>._instence.worldDatas[orderNum].cityHp);
                cityRecovery[0].SetText(Singleton<UserData>._instence.worldDatas[orderNum].cityHp);
                // Restored HP is cityHp + needC * 5 + needM * 3; for example cityHp 40, needC 2
                // and needM 3 give 40 + 10 + 9 = 59.
                cityRecovery[1].SetFill(1, 2, Singleton<UserData>._instence.worldDatas[orderNum].cityHp + (Singleton<UserData>._instence.customerData.needC * 5 + Singleton<UserData>._instence.customerData.needM * 3));
                cityRecovery[1].SetText(Singleton<UserData>._instence.worldDatas[orderNum].cityHp + (Singleton<UserData>._instence.customerData.needC * 5 + Singleton<UserData>._instence.customerData.needM * 3));
                break;
            case (int)Missions.RescueCommander:

                // RescueCommander is the only kind that also moves missionTargetObj, to y 47, and
                // it leaves the explanation rectangle where it was.
                missionTargetObj.gameObject.SetActive(true);
                pt.Set(0, 47, 0);
                missionTargetObj.anchoredPosition = pt;
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, -78, 0);
                missionMostersObj.anchoredPosition = pt;
                break;
            case (int)Missions.MaterialSupply:
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                // The gold panel stays visible until ShowOff is called with MaterialSupply.
                supplyGold.transform.parent.gameObject.SetActive(true);
                //획득 골드
                count = Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes[0];
                // The inner loop runs i + 1 times, so the total is 100 * (1 + 2 + ... + count) =
                // 50 * count * (count + 1); count 3 gives 600, tripled below to 1800. A count of 0
                // or less gives 0.
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < i + 1; j++)
                    {
                        gold += 100;
                    }
                }
                gold *= 3;
                supplyGold.text = gold.ToString();
                break;
            case (int)Missions.RescueMercenary:
                missionTargetObj.gameObject.SetActive(true);
                pt.Set(0, 180, 0);
                missionNameObj.anchoredPosition = pt;
                pt.Set(0, 125, 0);
                missionExplanationObj.anchoredPosition =pt;
                pt.Set(0, -135, 0);
                missionMostersObj.anchoredPosition = pt;
                break;
        }
    }

    /// <summary>
    /// Builds the value column for the labels that Explanation returns for the same kind, and for
    /// some kinds also writes monsterName.
    /// </summary>
    public string ShowMInfo(int num)
    {
        switch (num)
        {
            case (int)Missions.MainStage:
                // Shows customerData.missionCount inside the same size tag as the MainStage label.
                mission_Explanation = "<size=90>" + Singleton<UserData>._instence.customerData.missionCount.ToString() + "</size>";
                break;
            case (int)Missions.BigMonster:
                // The lines are the scale grade from MonsterSize and destroyValue. An enemyScale
                // outside 1 to 5 makes MonsterSize return null, which string concatenation treats
                // as empty, so the first line is left blank.
                mission_Explanation = MonsterSize(Singleton<UserData>._instence.worldDatas[orderNum].enemyInfo.enemyScale) +
                    System.Environment.NewLine
                    + Singleton<UserData>._instence.worldDatas[orderNum].destroyValue.ToString();
                // monsterTypes[0] picks the boss name, so an empty monsterTypes throws here.
                monsterName.text = BossNames(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes[0]);
                break;

            case (int)Missions.Monsters:
                mission_Explanation = Singleton<UserData>._instence.worldDatas[orderNum].enemyInfo.enemyCount.ToString() + System.Environment.NewLine
                    + Singleton<UserData>._instence.worldDatas[orderNum].destroyValue.ToString();
                monsterName.text = BossNames(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes[0]);
                break;
            case (int)Missions.Terrorist:
                // Three lines to match the three Terrorist labels; the first shows enemyCount + 1,
                // so an enemyCount of 4 is shown as 5.
                mission_Explanation = (Singleton<UserData>._instence.worldDatas[orderNum].enemyInfo.enemyCount + 1).ToString() + System.Environment.NewLine
                    + (Singleton<UserData>._instence.worldDatas[orderNum].enemyInfo.enemyLevel).ToString() + System.Environment.NewLine
                    + Singleton<UserData>._instence.worldDatas[orderNum].destroyValue.ToString();
                break;
            case (int)Missions.RestorationOfFacilities:
                // Two empty lines push needC and needM down to lines three and four, beside their
                // labels.
                mission_Explanation = System.Environment.NewLine
                    + System.Environment.NewLine + Singleton<UserData>._instence.customerData.needC.ToString() + System.Environment.NewLine
                    + Singleton<UserData>._instence.customerData.needM.ToString();
                break;
            case (int)Missions.RescueCommander:
                mission_Explanation = "";
                monsterName.text = CommanderNames(Singleton<UserData>._instence.worldDatas[orderNum].monsterTypes[0]);
                break;
            case (int)Missions.MaterialSupply:
                mission_Explanation = "";
                break;
            case (int)Missions.RescueMercenary:
                mission_Explanation = Singleton<UserData>._instence.worldDatas[orderNum].targetCount.ToString();
                break;
            default:
                mission_Explanation = "";
                break;
        }

        return mission_Explanation;
    }

    /// <summary>
    /// Maps a scale grade of 1 to 5 to the letters D, C, B, A and S; any other value returns null.
    /// </summary>
    public string MonsterSize(int num)//이름에 따른 크기 다르게 
    {
        string monsterSize = null;
        switch (num)
        {
            case 1:
                monsterSize = "D";
                break;
            case 2:
                monsterSize = "C";
                break;
            case 3:
                monsterSize = "B";
                break;
            case 4:
                monsterSize = "A";
                break;
            case 5:
                monsterSize = "S";
                break;

        }
        return monsterSize;
    }

    /// <summary>
    /// Undoes SetTextPosition for the same kind: it hides the HP bars for Restoration or the gold
    /// panel for MaterialSupply, then for every kind clears monsterName and hides missionTargetObj.
    /// </summary>
    public void ShowOff(int num)//텍스트 포지션 초기화
    {
        if(num == (int)Missions.RestorationOfFacilities)
        {
            cityRecovery[0].transform.parent.gameObject.SetActive(false);
        }    
        else if (num == (int)Missions.MaterialSupply)
        {
            supplyGold.transform.parent.gameObject.SetActive(false);
        }
        monsterName.text = "";
        missionTargetObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only BigMonster, Monsters and Terrorist give a nonzero result; every other number returns 0.
    /// Random.Range with float bounds can return either bound, so each result lies between an exact
    /// minimum and maximum.
    /// </summary>
    public int DestroyedCity(int num)//미션별 도시파괴도
    {
        int destroyCityNum = 0;

        switch (num)
        {
            case -1: // 작전 완료
                break;
            case (int)Missions.MainStage: // 거점 파괴 일반
                break;
            case (int)Missions.BigMonster:
                // With dayCount 9: 15 + 3 = 18, times 2 to 3 gives 36 to 54, and adding 10 gives
                // 46 to 64.
                destroyCityNum = Mathf.RoundToInt((15 + Singleton<UserData>._instence.customerData.dayCount / 3f) * Random.Range(2f, 3f)) + 10;
                break;
            case (int)Missions.Monsters:
                // With missionCount 4: 8 + 6 = 14, times 1.5 to 2.5 gives 21 to 35, and adding 10
                // gives 31 to 45.
                destroyCityNum = Mathf.RoundToInt((8 + Singleton<UserData>._instence.customerData.missionCount * 1.5f) * Random.Range(1.5f, 2.5f)) + 10;
                break;
            case (int)Missions.Terrorist:
                // With missionCount 3 and dayCount 4: 7 / 3.5 = 2, plus 4 gives 6, times 1.5 to 4
                // gives 9 to 24, and adding 10 gives 19 to 34.
                destroyCityNum = Mathf.RoundToInt((4 + (Singleton<UserData>._instence.customerData.missionCount + Singleton<UserData>._instence.customerData.dayCount) / 3.5f) * Random.Range(1.5f, 4f)) + 10;
                break;
            case (int)Missions.RestorationOfFacilities: // 도시 회복
                break;
            case (int)Missions.RescueCommander: // 사령관 모시기
                break;
            case (int)Missions.MaterialSupply: // 식량 획득
                break;
            case (int)Missions.RescueMercenary: // 인명 구조
                break;
            // 2 falls through to the default and returns 0.
            case 2: //서브
            default:
                break;
        }

        return destroyCityNum;
    }

    /// <summary>
    /// Maps a boss index of 0 to 11 to a localized name; any other index returns null. ShowMInfo
    /// calls it only for BigMonster and Monsters.
    /// </summary>
    private string BossNames(int num)//보스이야기 이름
    { 
        string bossName = null;
        switch (num)
        {
            case 0:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Mole");
                break;
            case 1:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Chick");
                break;
            case 2:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Sheep");
                break;
            case 3:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Hedgehog");
                break;
            case 4:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Shark");
                break;
            case 5:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Husky");
                break;
            case 6:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Diestrammena");
                break;
            case 7:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Little Rabbit");
                break;
            case 8:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Starfish");
                break;
            case 9:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Mantis");
                break;
            case 10:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("Armadillo");
                break;

            case 11:
                bossName = Singleton<LanguageManager>._instence.GetLocalizedValue("HermitCrab");
                break;

        }
        return bossName;
    }

    private string CommanderNames(int num)
    {
        // The key uses a 1-based number, so index 0 looks up "Leader1" and index 4 looks up
        // "Leader5".
        return Singleton<LanguageManager>._instence.GetLocalizedValue("Leader" + (num+1).ToString());
    }

    /// <summary>
    /// Maps a boss index of 0 to 11 to a weight of 2, 3 or 5. Only index 4 gives 2, and any index
    /// outside 0 to 11 gives 0.
    /// </summary>
    public int BossTypeValue(int num) //보스 종류에 따른 파괴값
    {
        int value = 0;

        switch (num)
        {
            case 0:
            case 1:
            case 3:
            case 5:
            case 10:
            case 11:
                value = 3;
                break;
            case 2:
            case 6: 
            case 7:
            case 8:
            case 9:

                value = 5;
                break;
            case 4:
                value = 2;
                break;

        }

        return value;
    }
}
