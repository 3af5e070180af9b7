/*
 * A floor segment built on an EdgeCollider2D with two BuildingCheck children. SetPosition must be
 * called first to cache those and the starting position. CompareColPoint casts along the edge
 * between two points against the Building layer and pulls the left point to where another building
 * is hit. OffCol runs both checks toward each other and arms a one-shot test in Update, which
 * deactivates the floor when both checks report 1 at the same index.
 */
using UnityEngine;

public class FloorCol : MonoBehaviour
{
    // 레이 충돌 하는 곳을 감지하기 위해서 사용함
    EdgeCollider2D edgeCollider2Ds;
    public Vector2 currentPosition;

    // 시작점 위치
    public Vector2 pt;
    // 도착점 위치
    public Vector2 pt2;
    // 시작점에서 도착점까지의 거리 
    public Vector2 dir;

    public Vector2 dirN;
    public float length;

    public Vector2[] abc;
    public float asdg;
    public Vector2 dd;
    public Vector2 hitPo;
    public BuildingCheck[] buildingChecks;
    FloorCol floorCol;
    bool on;


    private void Update()
    {
        CheckBuilding();
    }

    void CheckBuilding()
    {
        if (on)
        {
            // Indexes 0 and 1 are tested, and any index where both checks report 1 hides the
            // floor. Either way on is cleared, so the test runs once per OffCol.
            for (int i = 0; i < 2; i++)
            {
                if (buildingChecks[0].GetCheck()[i] == 1 && buildingChecks[1].GetCheck()[i] == 1)
                {
                    gameObject.SetActive(false);
                    on = false;
                }
            }

            on = false;
        }
    }

    // pool에 넣기전에 floor의 위치를 설정하는 것
    public void SetPosition()
    {
        floorCol = GetComponent<FloorCol>();
        buildingChecks = new BuildingCheck[2];
        buildingChecks[0] = transform.GetChild(0).GetComponent<BuildingCheck>();
        buildingChecks[1] = transform.GetChild(1).GetComponent<BuildingCheck>();

        edgeCollider2Ds = GetComponent<EdgeCollider2D>();
        currentPosition = transform.position;
    }

    public void CompareColPoint(int leftNum, int rightNum, BuildingCol building)
    {
        // Collider points are local offsets, so the world position is added to get world
        // endpoints.
        pt = (Vector2)transform.position + edgeCollider2Ds.points[leftNum];
        pt2 = (Vector2)transform.position + edgeCollider2Ds.points[rightNum];
        abc = edgeCollider2Ds.points;

        dir = pt2 - pt;
        dirN = dir.normalized;
        length = dir.magnitude;

        dir = pt2 - pt;
        dirN = dir.normalized;
        length = dir.magnitude;

        // RaycastAll returns every building hit along the segment, not only the first.
        RaycastHit2D[] ray = Physics2D.RaycastAll(pt, dirN, length, LayerMask.GetMask("Building"));

        abc = edgeCollider2Ds.points;

        for(int i = 0; i<ray.Length; i++)
        {
            if(ray[i])
            {
                // Hits on this object's grandparent and on the building passed in are ignored.
                if(ray[i].transform != transform.parent.parent && ray[i].transform != building.transform)
                {
                    dd = (ray[i].point - pt);
                    asdg = dd.magnitude;
                    // The left point moves by the hit distance along the ray direction: with pt at
                    // (0,0) and a hit at (3,0), it moves 3 units toward the right point. Assigning
                    // the array back is what updates the collider.
                    abc[leftNum] = edgeCollider2Ds.points[leftNum] + dd.normalized * asdg;
                    edgeCollider2Ds.points = abc;
                    // pt is recomputed from the moved point so that later hits are measured from
                    // the new endpoint.
                    pt = currentPosition + edgeCollider2Ds.points[leftNum];
                    hitPo = ray[i].point;
                }
            }

        }
    }

    public void OffCol(Transform b)
    {
        buildingChecks[0].CheckBuilding(b, (buildingChecks[1].transform.position - buildingChecks[0].transform.position).normalized);
        buildingChecks[1].CheckBuilding(b, (buildingChecks[0].transform.position - buildingChecks[1].transform.position).normalized);
        on = true;
    }

}
