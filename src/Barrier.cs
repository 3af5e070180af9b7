/*
 * Destructible barrier with 800 hit points that belongs to team 0 or 1. Team 1 takes damage only
 * from the "Bullet" tag and team 0 only from "EnemyBullet". Any contact with a Boss-tagged object,
 * as trigger or collision, knocks the boss back along the boss's right direction.
 */
using UnityEngine;

public class Barrier : OBJFunction
{
    public float hp = 800f;
    public int teamNum;
    SpriteRenderer _spriteRenderer;

    /// <summary>
    /// Resets a pooled barrier for reuse: sprite, position, rotation, team and full hp. The sprite
    /// renderer is fetched from child 0 on the first call.
    /// </summary>
    public void SetPosition(Vector3 pt ,Vector3 rt,Sprite _sprite , int num)
    {
        if(_spriteRenderer == null)
        {
            _spriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
        _spriteRenderer.sprite = _sprite;
        transform.position = pt;
        transform.eulerAngles = rt;

        teamNum = num;
        hp = 800f;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet") && teamNum == 1)
        {
            hp -= other.GetComponent<AttackDamage>().GetDamage(false);
            // Bullets on the Skilles layer pass through and keep flying; all others are disabled
            // on impact.
            if (other.gameObject.layer != (int)LayerNumber.Skilles)
            {
                other.gameObject.SetActive(false);
            }

            // The test is strictly below zero, so exactly 800 damage leaves hp at 0 and the
            // barrier still standing.
            if(hp < 0)
            {
                SetEffect(other.transform.right);
                gameObject.SetActive(false);
            }
        }

        if (other.CompareTag("EnemyBullet") && teamNum == 0)
        {
            hp -= other.GetComponent<AttackDamage>().GetDamage(false);
            if (other.gameObject.layer != (int)LayerNumber.Skilles)
            {
                other.gameObject.SetActive(false);
            }

            if (hp < 0)
            {
                SetEffect(other.transform.right);
                gameObject.SetActive(false);
            }
        }

        if(other.CompareTag("Boss"))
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
