/*
 * Builds a side-scrolling city level in Awake. The level half-width is the world's worldSize times
 * 0.005, halved for four mission types. The ground is scaled to it and the players are placed at
 * its left edge. Ten CheckFloor entries, one per building index, hold a floor height, a floor
 * count and a width, and all share the world's buildingProbability weights. Each of size*2 steps
 * places one building and one prop, advancing two separate x cursors from left to right. Buildings
 * are then z-ordered by height and initialized, and Start links each BuildingCol to its
 * neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weighted draw without replacement. floor keeps the starting weights and useFloor the ones
/// still available. Each drawn floor's weight is zeroed, and when all reach zero, useFloor is
/// refilled from floor.
/// </summary>
public struct CheckFloor
{
    Vector3 floorHeight;
    int[] floor;
    int[] useFloor;
    int size;

    public void SetFloor(float f_Height, float f_Count, float f_width, int[] f_Value)
    {
        size = (int)f_Count;
        floor = new int[size];
        useFloor = new int[size];
        // Height, count and width are packed into x, y and z; callers read them in that order.
        floorHeight.Set(f_Height, f_Count, f_width);

        for (int i = 0; i < size; i++)
        {
            floor[i] = f_Value[i];
            useFloor[i] = f_Value[i];
        }
    }

    public Vector3 GetFloorSize()
    {
        return floorHeight;
    }

    public int FloorValueResult()
    {
        int f_result = 0;

        for (int i = 0; i < size; i++)
        {
            f_result += useFloor[i];
        }

        return f_result;
    }

    public int GetFloorValue(int num)
    {
        return useFloor[num];
    }

    public void UseFloor(int num)
    {
        // With weights {2, 3}, using floor 1 leaves {2, 0}; using floor 0 next gives a total of 0,
        // so both weights are restored to {2, 3}.
        useFloor[num] = 0;

        if (FloorValueResult() == 0)
        {
            for (int i = 0; i < size; i++)
            {
                useFloor[i] = floor[i];
            }
        }
    }
}

public class MapCreate : MonoBehaviour
{
    public Transform[] building;
    public CheckFloor[] floorInfo; 
    Vector2 randPosition;
    Vector2 randPosition2;
    int choiceNum;
    public List<Transform> building_case;
    public List<BuildingCol> building_Zip;
    Vector3 currentPosition;

    int[] randFloorValue;
    public OBJFunction[] obj;
    float[] objHeight;

    public int currentNum;

    float size;
    public Transform ground;
    public Transform players;

    int previousFloor;
    Vector3 pt;

    OBJDestroidPool oBJDestroidPool;

    float buildWidth;
    float randWidth;

    public Transform bgBuilding;
    public GameObject[] bgBuildings;
    void Awake()
    {
        oBJDestroidPool = transform.GetChild(0).GetComponent<OBJDestroidPool>();
        building_case = new List<Transform>();
        building_Zip = new List<BuildingCol>();

        currentNum = Singleton<GameInfo>._instence.city;

        randFloorValue = new int[5];
        randFloorValue = Singleton<UserData>._instence.worldDatas[currentNum].buildingProbability;

        // For example, worldSize 2000 gives size 10, or 5 for the listed missions, which makes 20
        // or 10 build steps.
        size = Singleton<UserData>._instence.worldDatas[currentNum].worldSize * 0.005f;

        if(Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.BigMonster
            || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Monsters || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MaterialSupply)
        {
            size *= 0.5f;
        }

        // The result is a scale of (size, 2, 1).
        ground.localScale = Vector3.right * size;
        ground.localScale += Vector3.up * 2 + Vector3.forward;

        floorInfo = new CheckFloor[10];
        floorInfo[0].SetFloor(50, 2, 180, randFloorValue);
        floorInfo[1].SetFloor(46, 2, 200, randFloorValue);
        floorInfo[2].SetFloor(42, 2, 160, randFloorValue);

        floorInfo[3].SetFloor(70, 3, 220, randFloorValue);
        floorInfo[4].SetFloor(66, 3, 240, randFloorValue);
        floorInfo[5].SetFloor(54, 3, 260, randFloorValue);

        floorInfo[6].SetFloor(36, 4, 280, randFloorValue);
        floorInfo[7].SetFloor(58, 4, 300, randFloorValue);

        floorInfo[8].SetFloor(62, 5, 320, randFloorValue);
        floorInfo[9].SetFloor(38, 5, 400, randFloorValue);

        // Per-prop height limit in hundredths of a unit; for example, 1500 allows a y offset of up
        // to 15. It is indexed by the prop chosen.
        objHeight = new float[15];
        objHeight[0] = 1500;
        objHeight[1] = 1500;
        objHeight[2] = 200;
        objHeight[3] = 120;
        objHeight[4] = 150;
        objHeight[5] = 800;
        objHeight[6] = 200;
        objHeight[7] = 200;
        objHeight[8] = 800;
        objHeight[9] = 1000;
        objHeight[10] = 1000;
        objHeight[11] = 1000;
        //기갑
        objHeight[12] = 5;
        objHeight[13] = 300;
        objHeight[14] = 400;

        // Players start one unit in from the left edge, at height 2.5.
        pt.Set(-size + 1, 2.5f, 0);
        players.position = pt;
        
        randPosition = transform.position;
        randPosition.x = transform.position.x - size;


        randPosition2 = randPosition;

        for (int i = 0; i < (int)(size * 2); i++)
        {
            CreateMap();
            CreateOBJ();
        }
        MapSortingLayer();
        Instantiate(bgBuildings[currentNum], bgBuilding);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The row is treated as a ring: the first building's left neighbour is the last, and the
        // last one's right neighbour is the first. building_Zip keeps placement order, which the
        // neighbour links depend on.
        building_Zip[0].CompareColPoint(building_Zip[building_Zip.Count -1], building_Zip[1]);
        building_Zip[building_Zip.Count - 1].CompareColPoint(building_Zip[building_Zip.Count - 2], building_Zip[0]);
        for(int i = 1; i < building_Zip.Count -1; i++)
        {
            building_Zip[i].CompareColPoint(building_Zip[i-1], building_Zip[i + 1]);
        }
    }

    public float MapSize()
    {
        return size;
    }

    void CreateOBJ()
    {
        // The prop index also selects objHeight, which has 15 entries.
        choiceNum = Random.Range(0, obj.Length);

        OBJFunction f_Obj = Instantiate(obj[choiceNum]);
        f_Obj.SetSplinter(oBJDestroidPool);
        f_Obj.transform.SetParent(transform);
        // Random.Range(0, 2) on ints yields 0 or 1, so each prop faces yaw 0 or 180.
        f_Obj.transform.eulerAngles = new Vector3(0, Random.Range(0, 2) * 180, 0);
        randPosition2.x = randPosition2.x + Random.Range(1f, 1.5f);
        // For example, objHeight 200 allows a y offset of up to 2 above this object.
        randPosition2.y = transform.position.y + Random.Range(0, objHeight[choiceNum] *0.01f);
        f_Obj.transform.position = randPosition2;

        Singleton<UnitManager>._instence.attributes.Add(f_Obj.transform);
    }

    void CreateMap()
    {
        // The first pick decides which entry's weights set the floor level, and the building is
        // then redrawn from that index up to the end, so the final index is never below the first
        // pick.
        choiceNum = Random.Range(0, building.Length);
        previousFloor = RandFloorValue(choiceNum);
        choiceNum = Random.Range(choiceNum, building.Length);
        Transform map = Instantiate(building[choiceNum]);
        map.transform.SetParent(transform);

        // The gap comes from the previous building's width, so the first building, with buildWidth
        // still 0, sits exactly at the left edge.
        randWidth = Random.Range(buildWidth * 0.52f, buildWidth * 1.1f);
        randPosition.x = randPosition.x + randWidth;
        // y = base + (1 + floor) × height × 0.01; for example, entry 3 (height 70) with floor 2
        // gives 2.1 above base.
        randPosition.y = transform.position.y + (floorInfo[choiceNum].GetFloorSize().x*0.01f) + (previousFloor * (floorInfo[choiceNum].GetFloorSize().x * 0.01f));


        map.transform.position = randPosition;
        building_case.Add(map);
        building_Zip.Add(map.GetComponent<BuildingCol>());

        // The width is stored for the next building's gap: for example, entry 3's 220 becomes 2.2
        // units.
        buildWidth = floorInfo[choiceNum].GetFloorSize().z * 0.01f;
        building_Zip[building_Zip.Count - 1].SetBuildWidth(randPosition.x, buildWidth, randWidth);
        
        // Children 1 and 2 of every building prefab are expected to exist.
        Singleton<UnitManager>._instence.schanzes.Add(map.GetChild(1));
        Singleton<UnitManager>._instence.schanzes.Add(map.GetChild(2));
    }

    void MapSortingLayer()
    {
        // Only building_case is sorted; building_Zip keeps placement order for Start.
        building_case.Sort((Transform x, Transform y) => x.position.y.CompareTo(y.position.y));

        for(int i = 0; i <(int)(size * 2); i++)
        {
            currentPosition = building_case[i].position;
            // With 20 buildings, the lowest gets z -0.2 and the highest -0.01.
            currentPosition.z = (i - (int)(size *2)) * 0.01f;
            building_case[i].position = currentPosition;
        }

        for(int i = 0; i < building_Zip.Count; i++)
        {
            building_Zip[i].Init();
        }
    }

    int RandFloorValue(int num)
    {
        int result = 0;
        int rand = 0;
        int f_rand = 0;
        // rand runs from 1 to the weight total, and cumulative weights pick the floor. For
        // example, with weights {2, 0, 3}, a rand of 4 passes floor 0 at sum 2, skips the zero,
        // and picks floor 2 at sum 5.
        rand = Random.Range(1, floorInfo[num].FloorValueResult() + 1);

        for (int i = 0; i < floorInfo[num].GetFloorSize().y; i++)
        {
            if (floorInfo[num].GetFloorValue(i) != 0)
            {
                f_rand += floorInfo[num].GetFloorValue(i);
                if(rand <= f_rand)
                {
                    result = i;
                    floorInfo[num].UseFloor(i);
                    break;
                }
            }
        }

        return result;
    }
}
