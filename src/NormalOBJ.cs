/*
 * Prop that reacts to bullets and bosses: every bullet hit knocks it back, and a prop that starts
 * with hp above 0 also loses hp and breaks into splinters through SetEffect.
 */
using UnityEngine;

public class NormalOBJ : OBJFunction
{
    public float hp;
    private bool destructible;


    private void Start()
    {
        if(hp > 0)
        {
            // Only a prop that starts with hp above 0 can be destroyed.
            destructible = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Bullet")||other.CompareTag("EnemyBullet"))
        {
            
            // Bullets on the Skilles layer stay active and keep going; all other bullets are used
            // up by the hit.
            if(other.gameObject.layer != (int)LayerNumber.Skilles)
            {
                other.gameObject.SetActive(false);
            }
            
            d = other.GetComponent<AttackDamage>().GetDamage(false);
            KnockBack(other.transform, d);

            if (destructible)
            {
                hp -= d;
                // The test is strictly below 0, so a prop left at exactly 0 hp survives.
                if (hp < 0)
                {
                    SetEffect(other.transform.right);
                    
                    gameObject.SetActive(false);
                }
            }
        }

        if (other.CompareTag("Boss"))
        {
            KnockBackBoss(other.transform.right);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Boss"))
        {
            KnockBackBoss(collision.transform.right);
        }
    }
}
