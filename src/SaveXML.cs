/*
 * Loads XML tables into DataManager at startup. Awake reads each XMLDATANUMBER entry from
 * Resources or StreamingAssets, all using the one saveLocateType, and passes the text to
 * Interpret. Interpret selects the record nodes and has SetNewData allocate a DataManager array
 * with exactly that many slots. It then fills the array in document order through SetUnitData or
 * SetBossData. Every field is parsed with the invariant culture, so decimals must use a dot
 * whatever the device locale.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;

public class SaveXML : MonoBehaviour
{
    [SerializeField]
    XMLDATANUMBER[] XMLData;

    [SerializeField]
    SaveLocateType saveLocateType;

    int[] dataCount;

    private void Awake()
    {
        dataCount = new int[XMLData.Length];

        for (int i = 0; i < XMLData.Length; i++)
        {
            // The enum name serves as both the file name and the XML element name, so UnitData
            // maps to XML/UnitData in Resources.
            string fileName = XMLData[i].ToString();

            switch (saveLocateType)
            {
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

    /// <summary>
    /// Resources로 정보 가저오기
    /// </summary>
    void Process_R(string name, int num)
    {
        // Resources.Load takes the path without an extension, so the text asset may be named
        // UnitData.xml and still load as XML/UnitData.
        TextAsset xml = Resources.Load("XML/" + name, typeof(TextAsset)) as TextAsset;
        Interpret(xml.text, num);
    }

    /// <summary>
    /// StreamingAsset으로 정보 가저오기
    /// </summary>
    void Process_S(string name, int num)
    {
        string filePath = string.Empty;
        filePath += "file:///";
        filePath += Application.streamingAssetsPath + "/" + name + ".xml";

        UnityWebRequest www = UnityWebRequest.Get(filePath);
        www.SendWebRequest();
        // Spins in place until the request completes, so the text is ready before Awake moves on
        // to the next entry.
        while (!www.isDone)
        {

        }
        Interpret(www.downloadHandler.text, num);
        www.Dispose();
    }

    /// <summary>
    /// 텍스트의 정보를 알맞게 변환
    /// </summary>
    void Interpret(string _strSource, int num)
    {
        StringReader _srCharString = new StringReader(_strSource);
        XmlNodeList _xmlNodeList = null;

        XmlDocument _xmlDocument = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during parsing.
        _xmlDocument.XmlResolver = null;
        _xmlDocument.LoadXml(_srCharString.ReadToEnd());

        // For UnitData the path is UnitDataDB/UnitData, meaning every UnitData element directly
        // under a UnitDataDB root; elements with other names are ignored.
        _xmlNodeList = _xmlDocument.SelectNodes(XMLData[num].ToString() + "DB/" + XMLData[num].ToString());

        // 데이터 공간 초기화
        int count = _xmlNodeList.Count;
        // The array is replaced, not grown, so each load discards records of that type that were
        // loaded before.
        SetNewData(num, count);


        // dataNum follows document order, so the third UnitData element becomes unitDatas[2].
        int dataNum = 0;
        foreach (XmlNode _xmlNode in _xmlNodeList)
        {
            switch (XMLData[num])
            {
                case XMLDATANUMBER.UnitData:

                    SetUnitData(_xmlNode, dataNum);
                    break;
                case XMLDATANUMBER.BossData:

                    SetBossData(_xmlNode, dataNum);
                    break;
            }
            dataNum++;
        }
    }

    /// <summary>
    /// Must run before the Set*Data calls for the same num, since they write by index into the
    /// array created here.
    /// </summary>
    void SetNewData(int num, int count)
    {
        // Enum values other than UnitData and BossData allocate nothing, and Interpret's loop then
        // sets nothing for them.
        switch (XMLData[num])
        {
            case XMLDATANUMBER.UnitData:

                Singleton<DataManager>._instence.unitDatas = new UnitData[count];
                break;
            case XMLDATANUMBER.BossData:

                Singleton<DataManager>._instence.bossDatas = new BossData2[count];
                break;
        }
    }

    void SetUnitData(XmlNode node, int dataNum)
    {
        // Each record is a new UnitData filled field by field from child elements of the same
        // name, so <MaxHp>120.5</MaxHp> becomes maxHp 120.5.
        Singleton<DataManager>._instence.unitDatas[dataNum] = new UnitData();

        // Every child element read here must exist and hold a number; if one is missing,
        // SelectSingleNode returns null, the InnerText access throws, and the load stops.
        Singleton<DataManager>._instence.unitDatas[dataNum].level = int.Parse(node.SelectSingleNode("Level").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].maxHp = float.Parse(node.SelectSingleNode("MaxHp").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].moveSpeed = float.Parse(node.SelectSingleNode("MoveSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].jumpPower = float.Parse(node.SelectSingleNode("JumpPower").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].maxDamage = float.Parse(node.SelectSingleNode("MaxDamage").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].minDamage = float.Parse(node.SelectSingleNode("MinDamage").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].attackSpeed = float.Parse(node.SelectSingleNode("AttackSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].maxBullet = int.Parse(node.SelectSingleNode("MaxBullet").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].reRoadTime = float.Parse(node.SelectSingleNode("ReRoadTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].bulletDistance = float.Parse(node.SelectSingleNode("BulletDistance").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].bulletSpeed = float.Parse(node.SelectSingleNode("BulletSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].skilleType = int.Parse(node.SelectSingleNode("SkilleType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].errorAngle = float.Parse(node.SelectSingleNode("ErrorAngle").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].gunType = int.Parse(node.SelectSingleNode("GunType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].viewUp = float.Parse(node.SelectSingleNode("ViewUp").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.unitDatas[dataNum].mass = float.Parse(node.SelectSingleNode("Mass").InnerText, CultureInfo.InvariantCulture);
    }

    void SetBossData(XmlNode node, int dataNum)
    {
        Singleton<DataManager>._instence.bossDatas[dataNum] = new BossData2();

        Singleton<DataManager>._instence.bossDatas[dataNum].maxHp = float.Parse(node.SelectSingleNode("MaxHp").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.bossDatas[dataNum].damage = float.Parse(node.SelectSingleNode("Damage").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.bossDatas[dataNum].mass = float.Parse(node.SelectSingleNode("Mass").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>._instence.bossDatas[dataNum].gravity = float.Parse(node.SelectSingleNode("Gravity").InnerText, CultureInfo.InvariantCulture);

        // SpeedCount says how many numbered Speed elements follow; a count of 3 reads Speed0,
        // Speed1 and Speed2.
        int speedCount = int.Parse(node.SelectSingleNode("SpeedCount").InnerText, CultureInfo.InvariantCulture);

        // A count of zero or less skips allocation, so speed keeps whatever value new BossData2
        // gave it.
        if (speedCount > 0)
        {
            Singleton<DataManager>._instence.bossDatas[dataNum].speed = new float[speedCount];

            for (int count = 0; count < speedCount; count++)
            {
                Singleton<DataManager>._instence.bossDatas[dataNum].speed[count] = float.Parse(node.SelectSingleNode("Speed" + count.ToString()).InnerText, CultureInfo.InvariantCulture);
            }
        }

        // JumpPowerCount works the same way for JumpPower0, JumpPower1 and so on.
        int jumpPowerCount = int.Parse(node.SelectSingleNode("JumpPowerCount").InnerText, CultureInfo.InvariantCulture);

        if (jumpPowerCount > 0)
        {
            Singleton<DataManager>._instence.bossDatas[dataNum].jumpPower = new float[jumpPowerCount];

            for (int count = 0; count < jumpPowerCount; count++)
            {
                Singleton<DataManager>._instence.bossDatas[dataNum].jumpPower[count] = float.Parse(node.SelectSingleNode("JumpPower" + count.ToString()).InnerText, CultureInfo.InvariantCulture);
            }
        }
    }
}
