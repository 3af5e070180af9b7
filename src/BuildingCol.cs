/*
 * Resolves overlap between a building and its two neighbours. Init gathers the FloorCol edges
 * under child 3. CompareColPoint records the neighbours and arms a single pass. The next Update
 * makes each edge compare against one neighbour and switches off collision for the other
 * neighbour's child 0. This happens where the spans overlap and this building's z is greater (or,
 * on the right, equal). Init must run before CompareColPoint, because it sets size.
 */
using UnityEngine;

public class BuildingCol : MonoBehaviour
{
    FloorCol[] floorEdgeCol;
    Transform edgeColzip;

    int size;
    float buildStartPosition;
    float buildWidth;
    float randWidth;

    public bool on;

    BuildingCol leftBuild;
    BuildingCol rightBuild;

    public void Init()
    {
        edgeColzip = transform.GetChild(3);

        size = edgeColzip.childCount;
        floorEdgeCol = new FloorCol[size];

        for (int i = 0; i < size; i++)
        {
            floorEdgeCol[i] = edgeColzip.GetChild(i).GetComponent<FloorCol>();
            floorEdgeCol[i].SetPosition();
        }
    }
    
    private void Update()
    {
        if (on)
        {
            for (int j = 0; j < size; j++)
            {
                // Example: this start at 2 and the left neighbour ending at 3 overlap, and the
                // branch runs if this z is also greater.
                if (GetBuildStartWidth() < leftBuild.GetBuildMaxWidth() && GetMyZvalue() > leftBuild.GetMyZvalue())
                {
                    floorEdgeCol[j].CompareColPoint(0, 1, rightBuild);
                    floorEdgeCol[j].OffCol(leftBuild.transform.GetChild(0));
                }

                if (GetBuildMaxWidth() > rightBuild.GetBuildStartWidth() && GetMyZvalue() >= rightBuild.GetMyZvalue())
                {
                    floorEdgeCol[j].CompareColPoint(1, 0, leftBuild);
                    floorEdgeCol[j].OffCol(rightBuild.transform.GetChild(0));
                }
            }
            on = false;
        }
    }

    public float GetMyZvalue()
    {
        return transform.position.z;
    }

    public void SetBuildWidth(float buildPt, float width , float r_Width)
    {
        buildStartPosition = buildPt;
        buildWidth = width;
        randWidth = r_Width;
    }

    public float GetBuiildHeight()
    {
        return transform.position.y;
    }
    public float GetBuildMaxWidth()
    {
        // The right edge is start plus width, e.g. 2 + 5 = 7.
        return buildStartPosition + buildWidth;
    }

    public float GetBuildStartWidth()
    {
        return buildStartPosition;
    }
    public void CompareColPoint(BuildingCol leftBuilding, BuildingCol rightBuilding)
    {
        leftBuild = leftBuilding;
        rightBuild = rightBuilding;

        // on becomes true only when there is at least one edge.
        for (int i = 0; i < size; i++)
        {
            on = true;
        }
    }
}
