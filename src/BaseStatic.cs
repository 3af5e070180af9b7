/*
 * Holds shared game state, unit stats, JSON helpers and the localization manager.
 * LanguageManager.SetInit reads the saved language from UserData; if it is empty, it picks one
 * from the system language. It then loads the key/value text table and the unit-name lists from
 * Resources files named after that language, and chooses a font index. UnitData gets its stats
 * copied in through SetData, which also records base values. SetLevel scales the live stats, while
 * the GetNext methods scale only those base values.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Delegate shapes for callbacks that take no argument or a single int.
/// </summary>
public class CallBack
{
    public delegate void CallBackVoid();
    public delegate void CallBackInt(int num);
}

public class GameInfo : Singleton<GameInfo>
{
    /// <summary>
    /// Static, so these six names can be read without touching the singleton instance.
    /// </summary>
    public static string[] commdersName = { "mark", "kate", "dean", "suzy", "turb",  "nia"};

    public string sceneName;
    public int currentGameInfo;
    public MercenaryChoiceInfo[] mercenaryChoiceinfo = new MercenaryChoiceInfo[6];
    public int[] attendLeader = new int[2];
    public int[] missionInfo = new int[2];
    public int hoidMercenary;
    
    public int cmCount;
    public int msCount;
    public int city;
    public int gold;

    public bool playGame;

    public int enemyDieCount;
}

[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Holds a language file name such as "EN.json"; an empty string means no language has been
    /// chosen yet, and LanguageManager.SetInit then fills it from the system language.
    /// </summary>
    public string currentLanguage;

    public float v_BGM;
    public float v_Effect;

    public int currentUI;

    public string[] loadDay = new string[3];
    public int[] loadProgress = new int[3];
}

/// <summary>
/// Stat fields are internal but marked SerializeField, so Unity and JsonUtility still read and
/// write them; the three base fields are private and unserialized, so only SetData sets them.
/// </summary>
[System.Serializable]
public class UnitData
{
    [SerializeField]
    internal int level;
    [SerializeField]
    internal float maxHp;
    [SerializeField]
    internal float moveSpeed;
    [SerializeField]
    internal float jumpPower;
    [SerializeField]
    internal float maxDamage;
    [SerializeField]
    internal float minDamage;
    [SerializeField]
    internal float attackSpeed;
    [SerializeField]
    internal int maxBullet;
    [SerializeField]
    internal float reRoadTime;
    [SerializeField]
    internal float bulletDistance;
    [SerializeField]
    internal float bulletSpeed;

    [SerializeField]
    internal int skilleType;

    [SerializeField]
    internal float errorAngle;

    [SerializeField]
    internal int gunType;

    [SerializeField]
    internal float viewUp;

    [SerializeField]
    internal float mass;

    /// <summary>
    /// Snapshot of the unscaled stats, taken by SetData, that the GetNext methods scale from.
    /// </summary>
    private float baseHp;
    private float baseMaxDamage;
    private float baseMinDamage;

    /// <summary>
    /// Must run before SetLevel or any GetNext call; without it the base values stay 0 and every
    /// GetNext result is 0.
    /// </summary>
    public void SetData(UnitData unitData)
    {
        level = unitData.level;
        maxHp = unitData.maxHp; 
        moveSpeed = unitData.moveSpeed; 
        jumpPower = unitData.jumpPower; 
        maxDamage = unitData.maxDamage; 
        minDamage = unitData.minDamage; 
        attackSpeed = unitData.attackSpeed; 
        maxBullet= unitData.maxBullet; 
        reRoadTime = unitData.reRoadTime; 
        bulletDistance = unitData.bulletDistance; 
        bulletSpeed = unitData.bulletSpeed;
        skilleType = unitData.skilleType;
        errorAngle = unitData.errorAngle;
        gunType = unitData.gunType;
        viewUp = unitData.viewUp;
        mass = unitData.mass;

        baseHp = maxHp; 
        baseMaxDamage = maxDamage;
        baseMinDamage = minDamage;
    }

    /// <summary>
    /// Scales the current values, not the base ones, so a second call compounds on the first; the
    /// parameter shadows the level field, which is left unchanged.
    /// </summary>
    public void SetLevel(int level)
    {
        // Factor is (level+20)/20: at level 10 it is 30/20 = 1.5, so maxHp 100 becomes 150; the
        // float cast keeps the division from truncating to 1.
        maxHp *= (float)(level + 20) / 20;
        minDamage *= (float)(level + 20) / 20;
        maxDamage *= (float)(level + 20) / 20;
        // Reload time shrinks as level grows: at level 10 a time of 2 becomes 2 / 110 * 100 ≈
        // 1.82.
        reRoadTime = reRoadTime / (100 + level) * 100;
    }

    /// <summary>
    /// Uses the snapshot from SetData, so the result does not depend on how often SetLevel ran:
    /// baseHp 100 at level 20 gives 100 * 40/20 = 200.
    /// </summary>
    public float GetNextHp(int _lv)
    {
        return baseHp * ((float)(_lv + 20) / 20);
    }

    public float GetNextMaxDamage(int _lv)
    {
        return baseMaxDamage * ((float)(_lv + 20) / 20);
    }

    public float GetNextMinDamage(int _lv)
    {
        return baseMinDamage * ((float)(_lv + 20) / 20);
    }
}

[System.Serializable]
public class BossData2
{
    [SerializeField]
    internal int bossType;

    [SerializeField]
    internal float maxHp;
    [SerializeField]
    internal float damage;

    [SerializeField]
    internal float mass;

    [SerializeField]
    internal float gravity;

    [SerializeField]
    internal float[] speed;

    [SerializeField]
    internal float[] jumpPower;
}

/// <summary>
/// JsonUtility cannot read or write a bare top-level array, so arrays are wrapped in an object with
/// a single items field.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        // The JSON must look like {"items":[...]}; a bare [...] array does not fill the wrapper.
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] items;
    }
}

[System.Serializable]
public class LanguageData
{
    public LanguageItem[] languageItems;
}

[System.Serializable]
public class LanguageItem
{
    public string key;
    public string value;
}

[System.Serializable]
public class UnitNames
{
    public NamesData[] names;

    public NamesData leaderNames;
}

[System.Serializable]
public class NamesData
{
    public string[] names;
}

/// <summary>
/// Owns the loaded text table, the unit names and the fonts. SetInit must run before any lookup,
/// because the dictionary is created there.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    private SystemLanguage systemLanguage;

    Dictionary<string, string> language_Content;
    public UnitNames unitNames;

    public Font[] font;
    int fontNum;

    /// <summary>
    /// ContextMenu lets this be run from the component's inspector menu; it writes the current
    /// unitNames as indented JSON to UnitNames.json under persistentDataPath.
    /// </summary>
    [ContextMenu("SaveTextPlayer")]
    public void SaveDataPlayer()
    {
        string jdata = JsonUtility.ToJson(unitNames, true);
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "UnitNames.json"), jdata);
    }

    /// <summary>
    /// The order matters: the fonts and the empty dictionary come first, then the language is
    /// resolved, then both data files load, and last SetFontNumber reads the resolved language.
    /// </summary>
    public void SetInit()
    {
        font = new Font[3];
        font[0] = Resources.Load<Font>("font/NEXONFootballGothicB");
        font[1] = Resources.Load<Font>("font/nishiki-teki");
        font[2] = Resources.Load<Font>("font/NotoSansSC-Regular");

        language_Content = new Dictionary<string, string>();

        // Only an empty string triggers detection from the system language; a saved choice is
        // kept.
        if(Singleton<UserData>._instence.saveData.currentLanguage == "")
        {
            SetLanguage();
        }

        LoadLanguage(Singleton<UserData>._instence.saveData.currentLanguage);
        LoadNames(Singleton<UserData>._instence.saveData.currentLanguage);

        SetFontNumber();
    }

    /// <summary>
    /// Drops everything from the first dot onward, so "KR.json" loads the Resources asset
    /// "Data/Launguage_KR".
    /// </summary>
    public void LoadLanguage(string fileName)
    {
        string fn = fileName.Split('.')[0];
        TextAsset branchText = Resources.Load("Data/Launguage_" + fn) as TextAsset;

        LanguageData branchData = JsonUtility.FromJson<LanguageData>(branchText.ToString());

        for (int i = 0; i < branchData.languageItems.Length; i++)
        {
            // Dictionary.Add throws ArgumentException on a key already present, so each key may
            // appear only once in the file.
            language_Content.Add(branchData.languageItems[i].key, branchData.languageItems[i].value);
        }
    }

    public void LoadNames(string fileName)
    {
        string fn = fileName.Split('.')[0];
        TextAsset branchText = Resources.Load("Data/UnitNames_" + fn) as TextAsset;

        unitNames = JsonUtility.FromJson<UnitNames>(branchText.ToString());
    }

    /// <summary>
    /// A missing key yields the literal text "null" rather than a null reference.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = "null";
        if(language_Content.ContainsKey(key))
        {
            result = language_Content[key];
        }

        return result;
    }

    /// <summary>
    /// KR and EN share font 0, JP uses 1 and CN uses 2; any other value leaves fontNum as it was,
    /// which is 0 unless set before.
    /// </summary>
    public void SetFontNumber()
    {
        string path = Singleton<UserData>._instence.saveData.currentLanguage;

        if (path == "KR.json")
        {
            fontNum = 0;
        }
        else if (path == "JP.json")
        {
            fontNum = 1;
        }
        else if (path == "CN.json")
        {
            fontNum = 2;
        }
        else if (path == "EN.json")
        {
            fontNum = 0;
        }
    }

    /// <summary>
    /// Assigns only when the font differs, so a Text that already has the right font is left
    /// untouched.
    /// </summary>
    public void GetFont(UnityEngine.UI.Text text)
    {
        if(text.font != font[fontNum])
        {
            text.font = font[fontNum];
        }
    }

    /// <summary>
    /// The gender selects one names list and number indexes into it; an index out of range throws.
    /// </summary>
    public string GetNames(int gender, int number)
    {
        return unitNames.names[gender].names[number];
    }

    public string GetLeaderNames(int number)
    {
        return unitNames.leaderNames.names[number];
    }

    /// <summary>
    /// The three Chinese variants all map to CN.json, and every language not listed falls back to
    /// EN.json.
    /// </summary>
    private void SetLanguage()
    {
        systemLanguage = Application.systemLanguage;

        switch (systemLanguage)
        {
            case SystemLanguage.English:
                Singleton<UserData>._instence.saveData.currentLanguage = "EN.json";
                break;
            case SystemLanguage.Japanese:
                Singleton<UserData>._instence.saveData.currentLanguage = "JP.json";
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                Singleton<UserData>._instence.saveData.currentLanguage = "CN.json";
                break;
            case SystemLanguage.Korean:
                Singleton<UserData>._instence.saveData.currentLanguage = "KR.json";
                break;
            default:
                Singleton<UserData>._instence.saveData.currentLanguage = "EN.json";
                break;
        }
    }

}
