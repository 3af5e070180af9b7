/*
 * An enemy bullet that flies along its local right at 8 units a second. It is disabled after 3
 * seconds or when it touches Ground.
 */
using UnityEngine;

public class EnemyAttack : AttackDamage
{
    private float moveSpeed;
    private float delay;
    private float variation;
    void Start ()
    {
        moveSpeed = 8f;
    }

    void Update ()
    {
        delay += Time.deltaTime;
        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.Self);
        if(delay > 3)
        {
            delay = 0;
            this.gameObject.SetActive(false);
        }
    }

    public void SetPosition(Vector3 pt, Vector3 rt)
    {
        delay = 0;
        this.transform.position = pt;
        variation = rt.z;
        // Spreads the aim by up to 1.5 degrees either way, so a z of 90 becomes 88.5 to 91.5.
        rt.z = Random.Range(variation - 1.5f, variation + 1.5f);
        this.transform.eulerAngles = rt;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
            this.gameObject.SetActive(false);
    }

}
