/*
 * A pooled water shot with a curving path: SetPosition sets its start, horizontal direction and
 * vertical push, Update integrates the motion and deactivates it after 5 seconds, and trigger hits
 * spawn particles from the BossBulletPool set through SetPool.
 */
using UnityEngine;

public class HermitCrab_Water : AttackDamage
{
    private float moveSpeed;
    private float currentMoveSpeed;
    private float acceleration;
    private float acceleration2;
    private Vector3 currentPosition;
    private Vector3 dir;
    private Vector3 dirY;
    private float time;
    private float hp;
    private BossBulletPool bossBulletPool;
    private int myScale;
    public Color myColor;


    void Update()
    {
        // Horizontal motion uses dir at moveSpeed, which decays by the fixed acceleration;
        // vertical motion uses dirY at currentMoveSpeed, which grows by acceleration2, itself
        // rising by twice moveSpeed per second, so the vertical drift speeds up over time.
        transform.position += dir * Time.deltaTime * moveSpeed;
        transform.position += dirY * Time.deltaTime * currentMoveSpeed;
        acceleration2 += moveSpeed * 2 * Time.deltaTime;
        currentMoveSpeed += acceleration2 * Time.deltaTime;
        moveSpeed -= acceleration * Time.deltaTime;
        time += Time.deltaTime;
        // Lifetime is 5 s counted from SetPosition.
        if(time >= 5f)
        {
            gameObject.SetActive(false);
        }
    }
    public void SetPool(BossBulletPool _bossBulletPool)
    {
        bossBulletPool = _bossBulletPool;
    }
    public void SetPosition(Vector3 pt, Vector3 rt, Vector3 targetDir,Vector3 _dir, float scale, float speed)
    {
        // 10000 times MutiValue, far above the 60 or 200 base of the other projectiles, so bullets
        // need much more damage to pop it.
        hp = 10000 * MutiValue((int)scale);
        time = 0f;
        transform.position = pt;
        myScale = (int)scale;
        transform.localScale = Vector3.one * scale;
        transform.eulerAngles = rt;
        currentPosition = pt;
        // Only targetDir.x is kept and it is not normalised, so its size scales the horizontal
        // speed.
        dir.x = targetDir.x;
        dir.y = 0;
        dirY = _dir;
        dirY *= 0.2f;
        moveSpeed = speed * 0.02f;
        currentMoveSpeed = moveSpeed;
        // Example: speed 100 gives moveSpeed 2 and acceleration 0.2 per second, so horizontal
        // speed is 1 at the 5-second expiry.
        acceleration = moveSpeed / 10;
        acceleration2 = moveSpeed;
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
        if (collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            CreateParticle(-transform.right);
        }
    }
}
