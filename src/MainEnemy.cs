/*
 * Starts a stage: spawns one boss at (0, 3.5, 0), starts play, places the player there under the
 * first entry of UnitManager's enemys, and only then enables the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainEnemy : MonoBehaviour
{
    public CreateBoss createBoss;
    public CreateEnemy createEnemy;

    public MapCreate map;
    float size;
    Vector3 pt;
    public MainCamera c;
    public GameObject player;
    List<int> boss;
    void Start()
    {
        boss =  new List<int>();
        boss.Add(1);
        for (int i = 0; i < UserData._instence.customerData.unlockBoss.Count; i++)
        {
            boss.Add(UserData._instence.customerData.unlockBoss[i]);
        }

        size = map.MapSize();
        pt.Set(0, 3.5f, 0);
        // The integer Random.Range excludes its upper bound, so the +1 lets the last id be drawn;
        // e.g. ids [1, 4] give 1 to 4.
        createBoss.bossPool.CreateBoss(8, pt, Random.Range(boss[0],boss[boss.Count-1] + 1));

        UnitManager._instence.PlayGame(true);

        player.transform.position = pt;

        player.transform.parent = UnitManager._instence.enemys[0].transform;
        c.enabled = true;
    }
}
