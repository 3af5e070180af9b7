/*
 * Expanding blast: scale resets to 0.01 with zero rotation on awake, enable and disable. It then
 * grows 2.5 units per second, and the object disables itself at scale 1.
 */
using UnityEngine;

public class BoomOBJ : AttackDamage
{
    private void Awake()
    {
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one * 0.01f;
    }

    public void SetTag(string _tag)
    {
        transform.tag = _tag;
    }

    private void OnEnable()
    {
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one * 0.01f;
    }

    private void OnDisable()
    {
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one * 0.01f;
    }
    // Update is called once per frame
    void Update()
    {
        // Starting from 0.01, reaching 1 takes about 0.4 seconds.
        transform.localScale += Vector3.one * 2.5f * Time.deltaTime;

        if (transform.localScale.x >= 1f)
        {
            gameObject.SetActive(false);
        }
    }
}
