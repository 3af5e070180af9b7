/*
 * Data shapes for tutorial, tip and event text. TutorialText loads the tutorial messages for the
 * saved language on Start and also writes them as a binary file. IntroScene fills TipData.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

[System.Serializable]
public class EventScene
{
    public bool event_Scene;
}

[System.Serializable]
public class TutorialData
{
    public string[] tuto_Message;
}

[System.Serializable]
public class TipData
{
    public int size;

    public string[] tip_Message;
}

public class TutorialText : MonoBehaviour
{
    public TutorialData tutorialData;

    private string eventPath;



    string text;


    private void Start()
    {
        CreateTutorialData(Singleton<UserData>._instence.saveData.currentLanguage);
    }

    private void CreateTutorialData(string fileName)
    {
        tutorialData = new TutorialData();
        string fn = fileName.Split('.')[0];
        TextAsset branchText = Resources.Load("Data/Tutorial_" + fn) as TextAsset;

        // "KR.json" loads from "Data/Tutorial_KR"; the object created just above is replaced by
        // this result.
        tutorialData = JsonUtility.FromJson<TutorialData>(branchText.ToString());

        BinaryFormatter bf = new BinaryFormatter();
        eventPath = Application.persistentDataPath + "/Tutorial";
        // File.Create overwrites any existing Tutorial file on every Start.
        FileStream file = File.Create(eventPath);
        bf.Serialize(file, tutorialData);
        file.Close();
    }

    public string GetTutoText(int num)
    {
        // Index straight into the loaded messages; an out-of-range num throws.
        return tutorialData.tuto_Message[num];
    }
}
