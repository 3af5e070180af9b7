/*
 * Loads JSON game data at startup and offers static JSON save and load helpers. Awake walks the
 * dataLoadType entries set in the inspector and, depending on each entry's location type, reads a
 * text file from Resources or StreamingAssets and hands it to Interpret. Interpret stores only
 * MainMission data, writing it into DataManager.missionData. The static LoadData and SaveData
 * methods choose a location and pass the call to the _R and _S helpers, which use the argument's
 * ToString() as the file name.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class SaveJson : MonoBehaviour
{
    [SerializeField]
    DataLoadType[] dataLoadType;

    int[] dataCount;

    private void Awake()
    {
        dataCount = new int[dataLoadType.Length];

        for(int i = 0; i < dataLoadType.Length; i++)
        {
            // The enum member's name is the file name without extension, so for MainMission the
            // Resources path is Data/MainMission.
            string fileName = dataLoadType[i].JsonData.ToString();

            switch (dataLoadType[i].saveLocateType)
            {
                // Entries marked None are skipped, and their DataManager field is left untouched.
                case SaveLocateType.None:
                    break;
                case SaveLocateType.Resources:

                    Process_R(fileName, i);
                    break;
                case SaveLocateType.Streaming:

                    Process_S(fileName, i);
                    break;
            }
        }
        

        
        
    }

    void Process_R(string name, int num)
    {
        TextAsset data = Resources.Load("Data/" + name, typeof(TextAsset)) as TextAsset;
        Interpret(data.text, num);
    }

    void Process_S(string name, int num)
    {
        string filePath = string.Empty;
        filePath += "file:///";
        filePath += Application.streamingAssetsPath + "/" + name + ".json";

        UnityWebRequest www = UnityWebRequest.Get(filePath);
        www.SendWebRequest();
        // Blocks the calling frame until the request finishes, so Interpret runs inside the same
        // Awake call.
        while (!www.isDone)
        {

        }
        Interpret(www.downloadHandler.text, num);
        www.Dispose();
    }

    void Interpret(string dataText, int num)
    {
        // Entries with any other JsonData value are read, but their text is not stored anywhere.
        switch(dataLoadType[num].JsonData)
        {
            case JSONDATANUMBER.MainMission:

                Singleton<DataManager>._instence.missionData = JsonHelper.FromJson<MainMissionData>(dataText);
                break;
        }
    }

    #region LoadMethod
    /// <summary>
    /// 불러오기 커스텀
    /// </summary>
    public static T LoadData<T>(T data, SaveLocateType saveType = SaveLocateType.None)
    {
        // Returned unchanged for SaveLocateType.None, so a call with the default location gives
        // null or zero.
        T returnData = default(T);

        switch (saveType)
        {
            case SaveLocateType.Resources:

                returnData = LoadData_R<T>(data);
                break;

            case SaveLocateType.Streaming:

                returnData = LoadData_S<T>(data);
                break;
        }
        return returnData;
    }

    public static void SaveData<T>(T data, SaveLocateType saveType = SaveLocateType.Resources)
    {
        switch (saveType)
        {
            // Saving to Resources does nothing; only Streaming writes a file, and that file goes
            // to persistentDataPath.
            case SaveLocateType.Resources:
                break;

            case SaveLocateType.Streaming:

                SaveData_S<T>(data);
                break;
        }
    }

    /// <summary>
    /// 싱글 데이터 유니티 API로 불러오기(데이터를 불러오기 위한 파일 URL 생성 가능)
    /// </summary>
    static T LoadData_S<T>(T data)
    {
        string filePath = string.Empty;
        filePath += "file:///" + Application.streamingAssetsPath;

        // The file name comes from data.ToString(), so the argument acts as a key rather than as
        // content.
        UnityWebRequest www = UnityWebRequest.Get(filePath + string.Format("/{0}.json", data.ToString()));
        www.SendWebRequest();
        while (!www.isDone)
        {

        }

        // The format string uses only argument {1}, so savePath is persistentDataPath plus the
        // data's name and .json.
        string savePath = Application.persistentDataPath + string.Format("/{1}.json", filePath, data.ToString());
        // The downloaded bytes are copied to persistentDataPath only on first use; later calls
        // read the existing persistent copy and ignore the fresh download.
        if (!File.Exists(savePath))
            File.WriteAllBytes(savePath, www.downloadHandler.data);
        www.Dispose();
        if (File.Exists(savePath))
        {
            return JsonUtility.FromJson<T>(File.ReadAllText(savePath));
        }
        else
        {
            return default(T);
        }
    }
    /// <summary>
    /// 복수 데이터 유니티 API로 불러오기(데이터를 불러오기 위한 파일 URL 생성 가능)
    /// </summary>
    static T[] LoadData_S<T>(T[] data)
    {
        string filePath = string.Empty;
        filePath += "file:///" + Application.streamingAssetsPath;

        UnityWebRequest www = UnityWebRequest.Get(filePath + string.Format("/{0}.json", data.ToString()));
        www.SendWebRequest();
        while (!www.isDone)
        {

        }

        string savePath = Application.persistentDataPath + string.Format("/{1}.json", filePath, data.ToString());
        if (!File.Exists(savePath))
            File.WriteAllBytes(savePath, www.downloadHandler.data);
        www.Dispose();
        if (File.Exists(savePath))
        {
            return JsonHelper.FromJson<T>(File.ReadAllText(savePath));
        }
        else
        {
            return null;
        }
    }

    #region Save
    [ContextMenu("SaveJsonData")]
    /// <summary>
    /// 싱글 데이터 저장
    /// </summary>
    static void SaveData_S<T>(T data)
    {
        string json = JsonUtility.ToJson(data, true);
        // Writes indented JSON to persistentDataPath under the same name that LoadData_S reads, so
        // a saved file replaces what later loads return.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, string.Format("{0}.json", data.ToString())), json);
    }

    [ContextMenu("SaveJsonDataArr")]
    /// <summary>
    /// 복수 데이터 저장
    /// </summary>
    static void SaveData_S<T>(T[] data)
    {
        string json = JsonHelper.ToJson(data, true);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, string.Format("{0}.json", data.ToString())), json);
    }
    #endregion
    #region Load
    [ContextMenu("LoadJsonData")]
    /// <summary>
    /// 싱글 데이터 불러오기(Resources)
    /// </summary>
    static T LoadData_R<T>(T data)
    {
        // Looks for Json/<name> in Resources, unlike Awake's Process_R, which uses the Data
        // folder.
        TextAsset json = Resources.Load(string.Format("Json/{0}", data.ToString())) as TextAsset;

        if (json != null)
        {
            return JsonUtility.FromJson<T>(json.ToString());
        }
        else
        {
            return default(T);
        }
    }

    [ContextMenu("LoadJsonData")]
    /// <summary>
    /// 복수 데이터 불러오기(Resources)
    /// </summary>
    static T[] LoadData_R<T>(T[] data)
    {
        TextAsset json = Resources.Load(string.Format("Json/{0}", data.ToString())) as TextAsset;

        if (json != null)
        {
            return JsonHelper.FromJson<T>(json.ToString());
        }
        else
        {
            return null;
        }
    }
    #endregion
    #endregion
}
