/*
 * A pooled needle projectile: SetPosition places, scales, aims and activates it, Update flies it
 * straight along its own right axis, and trigger contacts wear down its hit points, bursting it
 * into a particle from the BossBulletPool given by SetPool. SetPool must be called before any hit,
 * since CreateParticle reads that pool.
 */
using UnityEngine;
public class Hedgehog_Needle : AttackDamage
{
    private float moveSpeed;
    private Vector3 currentPosition;
    private Vector3 dir;
    private BossBulletPool bossBulletPool;
    private float hp;
    private int myScale;
    public Color myColor;
    // Update is called once per frame
    void Update()
    {

        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.Self);
        // Deactivates once more than 50 units from where SetPosition placed it.
        if (Vector2.Distance(currentPosition, transform.position) > 50f)
        {
            this.gameObject.SetActive(false);
        }

    }
    public void SetPool(BossBulletPool _bossBulletPool)
    {
        bossBulletPool = _bossBulletPool;
    }
    public void SetPosition(Vector3 pt,Vector3 rt, float scale, float speed,float angle=0)
    {
        myScale = (int)scale;
        transform.position = pt;
        this.transform.localScale = Vector3.one * scale;
        this.currentPosition = pt;
        // Speed is scaled by 0.02, so speed 100 moves 2 units per second.
        this.moveSpeed = speed * 0.02f;
        rt.z = angle;
        transform.eulerAngles = rt;
        hp = 60 * MutiValue((int)scale);
        this.gameObject.SetActive(true);
    }
    public void SetPosition(Vector3 pt, int num,float scale, float speed)
    {
        myScale = (int)scale;
        transform.position = pt;
        this.transform.localScale = Vector3.one * scale;
        this.currentPosition = pt;

        // Aims in 45-degree steps: num 2 gives 90 degrees, and num 0 to 7 cover eight directions.
        transform.eulerAngles = Vector3.forward*45*num;
        hp = 60 * MutiValue((int)scale);
        this.moveSpeed = speed * 0.02f;
        this.gameObject.SetActive(true);
    }
    private void CreateParticle(Vector2 _dir)
    {
        BossParticle bossParticle = bossBulletPool.Pop_BeShot2();
        if (bossParticle == null)
        {
            return;
        }
        bossParticle.gameObject.SetActive(true);
        bossParticle.SetPosition(transform.position, myColor, _dir, 3 * myScale, myScale);
    }
    private void HpCheck(float d)
    {
        hp -= d;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.CompareTag("Bullet"))
        {
            // Each bullet subtracts its damage; hp must drop strictly below zero, so ending at
            // exactly 0 leaves the needle flying.
            HpCheck(collision.GetComponent<AttackDamage>().GetDamage(false));
            if (hp < 0)
            {
                CreateParticle( collision.transform.right);
                this.gameObject.SetActive(false);

            }
        }
        if (collision.CompareTag("Ground"))
        {

            CreateParticle( transform.up);
            this.gameObject.SetActive(false);
        }
        // Objects and shields only spawn a particle; the needle keeps going.
        if (collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            CreateParticle(-transform.right);
        }
    }
}
