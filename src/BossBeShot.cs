/*
 * Places a pooled hit-effect object at a point with uniform scale.
 */
using UnityEngine;

public class BossBeShot : MonoBehaviour
{
   public void SetPosition(Vector3 pt,float scale)
    {
        transform.localScale = Vector3.one * scale;
        transform.position = pt;
    }
}
