/*
 * A pooled short-range knife projectile: SetPosition places, scales, aims and activates it, Update
 * moves it along its own right axis and deactivates it beyond 5 units from spawn, and
 * OnTriggerEnter2D handles bullet damage, ground and obstacle hits, spawning particles from the
 * pool given by SetPool.
 */
using UnityEngine;
public class Mantis_Knife : AttackDamage
{
    private float moveSpeed;
    private Vector3 currentPosition;
    private Vector3 dir;
    private BossBulletPool bossBulletPool;
    private float hp;
    private int myScale;
    public Color myColor;

    public void SetPool(BossBulletPool _bossBulletPool)
    {
        bossBulletPool = _bossBulletPool;
    }
    void Update()
    {
        
        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.Self);
        if (Vector2.Distance(currentPosition, transform.position) > 5f)
        {
            this.gameObject.SetActive(false);
        }
        
    }
    public void SetPosition(Vector3 pt, Vector3 rt, float scale, float speed,float angle=0f)
    {
        myScale = (int)scale;
        transform.position = pt;
        this.transform.localScale = Vector2.one * scale;
        this.currentPosition = pt;
        this.moveSpeed = speed * 0.02f;
        // The angle argument replaces rt.z, so the passed rotation only supplies x and y.
        rt.z = angle;
        transform.eulerAngles = rt;
        // Hit points are 60 times MutiValue of the truncated scale; scale 1.9 is treated as 1.
        hp = 60* MutiValue((int)scale);
        this.gameObject.SetActive(true);
    }
    private void HpCheck(float d)
    {
        hp -= d;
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.CompareTag("Bullet"))
        {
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
        // Objects and shields only spawn a particle pointing back along -right; the knife keeps
        // flying.
        if (collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            CreateParticle(-transform.right);
        }
    }
}
