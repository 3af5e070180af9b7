/*
 * Shared tables that SaveXML and SaveJson fill through the singleton instance.
 */
using System.Xml.Serialization;
using UnityEngine;


public class DataManager : Singleton<DataManager>
{
    public UnitData[] unitDatas;
    public BossData2[] bossDatas;
    public MainMissionData[] missionData;
    public TipData tipData;
}
