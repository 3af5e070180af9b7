/*
 * A pooled bone thrown by physics: SetPosition clears the Rigidbody2D velocity and applies a
 * random impulse, Update spins it, and it disappears on hitting ground or after enough bullet
 * damage, leaving a particle from the BossBulletPool set in SetPool.
 */
using UnityEngine;

public class Husky_Bone : AttackDamage
{
    private Rigidbody2D _rigidbody2D;
    private Vector2 power;
    private BossBulletPool bossBulletPool;
    private float hp ;
    private float angle;
    private int myScale;
    public Color myColor;
    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        angle += Time.deltaTime * 10;
        if (angle > 360)
        {
            angle = 0;
        }
        // angle grows by 10 per second and is added to the rotation every frame, so the spin
        // itself speeds up until angle wraps to 0 past 360.
        transform.eulerAngles += Vector3.forward * angle;
        
    }
    public void SetPool(BossBulletPool _bossBulletPool)
    {
        bossBulletPool = _bossBulletPool;
    }
    public void SetPosition(Vector2 pt,float dir, float scale)
    {
        myScale = (int)scale;
        hp = 200 * MutiValue((int)scale);
        transform.position = pt;
        transform.localScale = Vector3.one*scale;
        this.gameObject.SetActive(true);
        // Velocity is zeroed before the impulse so leftover motion doesn't add to the new throw.
        _rigidbody2D.velocity = Vector3.zero;
        power.Set(Random.Range(0.5f, 1) * dir, Random.Range(1f, 1f));
        // x is dir times 0.5 to 1, y is 1, and the int Range(6, 20) gives 6 to 19. Example: dir
        // -1, x 0.8, multiplier 10 give an impulse of (-8, 10).
        _rigidbody2D.AddForce(power * Random.Range(6, 20), ForceMode2D.Impulse);
    }
    private void CreateParticle( Vector2 _dir)
    {
        BossParticle bossParticle = bossBulletPool.Pop_BeShot2();
        if(bossParticle==null)
        {
            return;
        }
        bossParticle.gameObject.SetActive(true);
        bossParticle.SetPosition(transform.position, myColor, _dir,3*myScale,myScale);
    }
    private void HpCheck(float d)
    {
        hp -= d;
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
        if(collision.gameObject.layer==(int)LayerNumber.OBJ||collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            CreateParticle(-transform.right);
        }
    }
}
