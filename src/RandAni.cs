/*
 * On start, turns on one randomly chosen child of this object.
 */
using UnityEngine;

public class RandAni : MonoBehaviour
{
    void Start()
    {
        // The integer Random.Range excludes its maximum, so any index from 0 to childCount - 1 can
        // come up.
        transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
    }
}
