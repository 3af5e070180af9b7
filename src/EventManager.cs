/*
 * Loads a per-language JSON text asset from Resources, fills eventInfo through JsonUtility, and
 * returns entries by one-based event number; LoadEventLanguage must run first, since both getters
 * index eventDatas directly.
 */
using UnityEngine;

[System.Serializable]
public class EventInfo
{
    public EventData[] eventDatas;
}

[System.Serializable]
public class EventData
{
    public int lineCount;
    public string event_ID;
    public string event_Content;
}


public class EventManager : Singleton<EventManager>
{
    public EventInfo eventInfo;
    int ca;
    public void LoadEventLanguage()
    {
        eventInfo = new EventInfo();
        // Only the part before the first dot is used, so a saved value "xx.json" loads
        // EventText_xx.
        string currentLanguage = Singleton<UserData>._instence.saveData.currentLanguage.Split('.')[0];
        TextAsset json = Resources.Load("Data/EventText/EventText_" + currentLanguage) as TextAsset;

        eventInfo = JsonUtility.FromJson<EventInfo>(json.ToString());
    }

    public EventData GetEventText(int num)
    {
        return eventInfo.eventDatas[num - 1];
    }

    public int EventLine(int eventNum) 
    {
        return eventInfo.eventDatas[eventNum-1].lineCount;
    }
}
