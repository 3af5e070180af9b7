/*
 * A bounce prop. An enemy or player character that touches it while positioned above it is
 * launched with jumpPower, and the prop plays its jump animation. Bosses never bounce and instead
 * knock the prop back along their facing. Bullets hitting the trigger knock it back too, and if hp
 * started above zero they wear it down until the prop disables itself. Start must run before any
 * contact, since it caches the Animator and decides destructibility.
 */
using UnityEngine;

public class JumpOBJ : OBJFunction
{
    public float hp;
    public float jumpPower;
    Animator animator;

    bool destructible;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Destructibility is decided once here, so a prop set with hp at or below zero can never
        // be destroyed, whatever hp later becomes.
        if (hp > 0) destructible = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == (int)LayerNumber.Enemy || other.gameObject.layer == (int)LayerNumber.Player)
        {
            // Only a collider whose origin is above the prop's origin counts as landing on it, so
            // a character beside or below it gets no jump.
            if (!other.transform.CompareTag("Boss") && other.gameObject.layer != (int)LayerNumber.BossAttack && other.transform.position.y > transform.position.y)
            {
                NewCharaterBase charaterBase = other.transform.GetComponent<NewCharaterBase>();

                if (charaterBase != null)
                {
                    charaterBase.Jump(jumpPower);
                    animator.Play("JumpOBJIGo");
                }
            }
        }

        if (other.CompareTag("Boss"))
        {
            KnockBackBoss(other.transform.right);
        }

        if (other.CompareTag("Bullet") || other.CompareTag("EnemyBullet"))
        {
            // Objects on the Skilles layer stay active after the hit, while other bullets are
            // switched off.
            if (other.gameObject.layer != (int)LayerNumber.Skilles) other.gameObject.SetActive(false);
            d = other.GetComponent<AttackDamage>().GetDamage(false);
            KnockBack(other.transform, d);

            if (destructible)
            {
                hp -= d;
                // The test is strictly below zero: with hp 10 and hits of 5, the prop survives at
                // 0 and is destroyed by the third hit at -5.
                if (hp < 0)
                {
                    SetEffect(other.transform.right);
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Solid contacts bounce characters the same way, but this path has no BossAttack layer check
    /// and no null check on the component.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.layer == (int)LayerNumber.Enemy || other.gameObject.layer == (int)LayerNumber.Player)
        {
            if (!other.transform.CompareTag("Boss") && other.transform.position.y > transform.position.y)
            {
                other.transform.GetComponent<NewCharaterBase>().Jump(jumpPower);
                animator.Play("JumpOBJIGo");
            }
        }

        if (other.transform.CompareTag("Boss"))
        {
            KnockBackBoss(other.transform.right);
        }
    }
}
