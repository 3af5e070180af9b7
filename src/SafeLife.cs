/*
 * Places a life zone from lifePool for a player at a position.
 */
using UnityEngine;

public class SafeLife : MonoBehaviour
{
    public LifePool lifePool;

    public void CreateLife(NewCharaterBase player, Vector3 pt)
    {
        LifeZone life = lifePool.Pop_Zone();
        // If the pool has no zone to give, nothing is placed.
        if (life == null) return;
        life.SetObj(player, pt);
        life.gameObject.SetActive(true);
    }
}
