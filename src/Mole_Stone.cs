/*
 * Runs a spinning, pooled stone that SetPosition throws with a random impulse. Bullet hits wear
 * down its hp, and when it breaks or touches Ground it spawns a particle from the BossBulletPool
 * given through SetPool. SetPool must be called before the first contact that creates a particle.
 */
using UnityEngine;

public class Mole_Stone : AttackDamage
{
    Rigidbody2D _rigidbody2D;
    Vector2 power;
    private BossBulletPool bossBulletPool;

    private float angle = 0;
    private int myScale = 0;

    public Color myColor;
    private float hp;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        // The spin speeds up: angle grows by 10 per second and is added to the rotation every
        // frame. For example, about 1 s after SetPosition sets it to 1, each frame turns roughly
        // 11 degrees. It restarts at 0 past 360.
        angle += Time.deltaTime * 10;
        if (angle > 360)
        {
            angle = 0;
        }
        transform.eulerAngles += Vector3.forward * angle;
    }

    public void SetPool(BossBulletPool _bossBulletPool)
    {
        bossBulletPool = _bossBulletPool;
    }

    public void SetPosition(Vector2 pt,float scale)
    {
        // The cast truncates, so a scale of 1.5 gives myScale 1, which later sizes the particle (3
        // × myScale).
        myScale = (int)scale;
        angle = 1;
        transform.position = pt;
        transform.localScale = Vector3.one * scale;
        gameObject.SetActive(true);
        _rigidbody2D.velocity = Vector3.zero;
        power.Set(Random.Range(-0.7f, 0.7f), Random.Range(1, 1f));
        // Random.Range(10, 20) with ints gives a multiplier from 10 to 19.
        _rigidbody2D.AddForce(power * Random.Range(10, 20), ForceMode2D.Impulse);

        hp = 30 * MutiValue((int)scale);
    }
    public void SetPosition(Vector2 pt,Vector3 dir, float scale)
    {
        myScale = (int)scale;
        hp = 100 * MutiValue((int)scale);
        angle = 1;
        transform.position = pt;
        transform.localScale = Vector3.one * scale;
        gameObject.SetActive(true);
        _rigidbody2D.velocity = Vector3.zero;
        // Thrown along dir.x plus an extra 0.3 to 0.6 on x, and 0.3 to 1 upward.
        power.Set(dir.x + Random.Range(.3f, .6f), Random.Range(.3f, 1));
        _rigidbody2D.AddForce(power * Random.Range(10, 20), ForceMode2D.Impulse);
    }

    private void CreateParticle(Vector2 _dir)
    {
        BossParticle bp = bossBulletPool.Pop_BeShot2();
        // With the pool empty, no particle is shown, but the stone is still deactivated by the
        // caller.
        if (bp == null)
        {
            return;
        }
        bp.gameObject.SetActive(true);
        bp.SetPosition(transform.position, myColor, _dir, 3 * myScale,myScale);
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

            // Breaks only when hp falls below 0, so damage exactly equal to hp leaves it at 0 and
            // still active.
            if (hp < 0)
            {
                CreateParticle(collision.transform.right);
                gameObject.SetActive(false);
            }
            
        }
        if (collision.CompareTag("Ground"))
        {
            CreateParticle(transform.up);
            gameObject.SetActive(false);
        }
        // OBJ and Shield contacts only spray particles backward; the stone stays active.
        if (collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            CreateParticle(-transform.right);
        }
    }
}
