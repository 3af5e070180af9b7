/*
 * Holds achievement progress as an array of name, flag and counter entries and persists it.
 * InitAchiveMentSave must run before any other use: it loads defaults from a JSON resource and
 * then overlays saved data. When a format marker is stored, it reads the underscore-delimited
 * string save. Without a marker, it migrates an older BinaryFormatter file if one exists, then
 * writes the string format and the marker. GetKillBoss increments kill counters, asks AchieveMent
 * to run the matching checks and saves.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Marked Serializable so that both JsonUtility and BinaryFormatter can read these types.
/// </summary>
[Serializable]
public class AchieveMentData
{
    public string achieveName;
    public bool achieve;
    public int condition;
}

[Serializable]
public class AchieveMentInfo
{
    public AchieveMentData[] achieveMentDatas;
}

public class AchieveMentManager : Singleton<AchieveMentManager>
{
    public AchieveMentInfo achieveMentInfo;
    private string eventPath;

    // 저장 방식
    // 0이면 이전 방식
    // 1이면 현재 방식
    private int achiveSaveTpye = 0;

    /// <summary>
    /// 저장 방식에 따라 불러오는 방식 구분
    /// </summary>
    public void InitAchiveMentSave()
    {
        // The JSON defaults fix the length and order of the array, and the constant indexes used
        // in AchieveMent and Talk_Event3 depend on that order.
        TextAsset txt = Resources.Load("Data/AchieveMent") as TextAsset;
        achieveMentInfo = JsonUtility.FromJson<AchieveMentInfo>(txt.ToString());
        
        // If the Achive_N marker is missing, this is either a first run or a save in the older
        // binary format.
        if(BaseSave.FileExist("Achive_N"))
        {
            // 저장 방식 0번으로 진행할지 1번으로 진행할지 정함.            
            achiveSaveTpye = BaseSave.LoadBinary<int>("Achive_N");

            if(achiveSaveTpye == 1)
            {
                if(BaseSave.FileExist("AchiveDatas"))
                    SetAchiveDataStringDecoding(BaseSave.LoadBinary<string>("AchiveDatas"));
            }
        }
        else
        {
            // When the legacy file exists, LoadAchieveMent replaces the JSON defaults with the
            // deserialized object as a whole.
            if (System.IO.File.Exists(Application.persistentDataPath + "/AchieveMent"))
            {
                LoadAchieveMent();
            }
            // The data is written in string form before the marker is set to 1, so the next launch
            // takes the other branch.
            BaseSave.SaveBinary<string>("AchiveDatas", SetAchiveDataStringEncoding());            
            achiveSaveTpye = 1;
            BaseSave.SaveBinary<int>("Achive_N", achiveSaveTpye);
        }
    }

    private void SetAchiveDataStringDecoding(string dataStr)
    {
        // An empty save leaves the JSON defaults as they are.
        if (dataStr.Length == 0)
            return;
        
        char layoutSplitChar = '_';        

        string[] _Split = dataStr.Split(layoutSplitChar);

        // 저장 당시보다 업적이 늘었으면 저장된 만큼만 읽음
        int dataLength = Mathf.Min(achieveMentInfo.achieveMentDatas.Length, _Split.Length / 3);

        for (int i = 0; i < dataLength; i++)
        {
            // The field order must match the encoder: flag, name, counter. bool.Parse and
            // int.Parse throw on malformed text, and a name that contains '_' would shift every
            // later field.
            achieveMentInfo.achieveMentDatas[i].achieve = bool.Parse(_Split[i * 3]);           
            achieveMentInfo.achieveMentDatas[i].achieveName = _Split[1 + i * 3];
            achieveMentInfo.achieveMentDatas[i].condition = int.Parse(_Split[2 + i * 3]);
        }

        if (_Split[dataLength] != "")
        {
            Debug.Log("GoodsData Load SuccesFully");
        }
    }

    private string SetAchiveDataStringEncoding()
    {        
        // Example: entries {false,"A",0} and {true,"B",3} encode to "False_A_0_True_B_3_".
        // bool.Parse reads back "True" and "False".
        string str = "";                

        int length = achieveMentInfo.achieveMentDatas.Length;

        for (int i = 0; i < length; i++)
        {
            str += (achieveMentInfo.achieveMentDatas[i].achieve).ToString() + "_";
            str += (achieveMentInfo.achieveMentDatas[i].achieveName).ToString() + "_";
            str += (achieveMentInfo.achieveMentDatas[i].condition).ToString() + "_";
        }

        return str;
    }

    public void LoadAchieveMent()
    {
        //진행처 기록
        BinaryFormatter formatter = new BinaryFormatter();

        eventPath = Application.persistentDataPath + "/AchieveMent";
        using FileStream stream = File.Open(eventPath, FileMode.Open);

        // The as cast yields null when the stream holds some other type.
        achieveMentInfo = formatter.Deserialize(stream) as AchieveMentInfo;
        stream.Close();
    }

    /// <summary>
    /// Entries 5 and 6 count every kill until they are achieved. Entries 7, 8 and 9 count only
    /// kills whose scale is 3, 4 or 5. The save at the end keeps increments that did not lead to an
    /// unlock.
    /// </summary>
    public void GetKillBoss(int scale)
    {
        //업적: "펀치력"
        if (!achieveMentInfo.achieveMentDatas[5].achieve)
        {
            achieveMentInfo.achieveMentDatas[5].condition++;
            AchieveMent._instence.CheckAchieveMent(5);
        }

        //업적: "분쇄"
        if (!achieveMentInfo.achieveMentDatas[6].achieve)
        {
            achieveMentInfo.achieveMentDatas[6].condition++;
            AchieveMent._instence.CheckAchieveMent(6);
        }

        //업적: "착암"
        if (!achieveMentInfo.achieveMentDatas[7].achieve && scale == 3)
        {
            achieveMentInfo.achieveMentDatas[7].condition++;
            AchieveMent._instence.CheckAchieveMent(7);
        }

        //업적: "정밀공사"
        if (!achieveMentInfo.achieveMentDatas[8].achieve && scale == 4)
        {
            achieveMentInfo.achieveMentDatas[8].condition++;
            AchieveMent._instence.CheckAchieveMent(8);
        }

        //업적: "특수공사"
        if (!achieveMentInfo.achieveMentDatas[9].achieve && scale == 5)
        {
            achieveMentInfo.achieveMentDatas[9].condition++;
            AchieveMent._instence.CheckAchieveMent(9);
        }

        BaseSave.SaveBinary<string>("AchiveDatas", SetAchiveDataStringEncoding());
    }
    
    public void SaveAchieveMent()
    {
        BaseSave.SaveBinary<string>("AchiveDatas", SetAchiveDataStringEncoding());
    }

    /// <summary>
    /// num indexes the array directly and has no range check of its own.
    /// </summary>
    public AchieveMentData AchieveMentDatas(int num)
    {
        return achieveMentInfo.achieveMentDatas[num];
    }
}
