/*
 * Counts how many hits on a given building a 0.1-unit raycast from this position finds. Each call
 * stores its count in the next slot of c, so slots 0 and 1 hold the first and second calls.
 */
using UnityEngine;

public class BuildingCheck : MonoBehaviour
{
    public Transform checkBuilding;
    public int[] c;
    public int count;

    private void Awake()
    {
        c = new int[2];
    }

    public int[] GetCheck()
    {
        return c;
    }
    public void CheckBuilding(Transform build , Vector2 dir)
    {      
        checkBuilding = build;
        gameObject.SetActive(true);

        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, dir , 0.1f);

        foreach(RaycastHit2D h in hit)
        {
            if(h.transform == build)
            {
                c[count]++;
            }
        }
        count++;
    }

}
