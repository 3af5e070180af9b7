/*
 * Gives AIFunction-based units the bullet and heal part of trigger handling, matching Player's
 * handler but without explosion or boss branches and without camera shake. MyTriggerEnter must be
 * called from the unit's own trigger code. SetImportantPlayer cross-links this unit and a
 * character through their unit fields and marks the character rescueOn.
 */
using UnityEngine;

public class PlayerBase : AIFunction
{
    public float enemyDamage;

    public void MyTriggerEnter(Collider2D collision)
    {
        // Both bullets and heals are ignored while damage checks are off.
        if (GetDamageCheck())
        {
            if (collision.gameObject.name != "BOOM" && collision.CompareTag("EnemyBullet") && lifeObj.gameObject.activeSelf && collision.gameObject.layer != (int)LayerNumber.BossAttack)
            {
                enemyDamage = collision.GetComponent<AttackDamage>().GetDamage(true);
                DamageCheck(-enemyDamage, collision.ClosestPoint(this.transform.position));
                KnockBack(collision.transform, enemyDamage);
            }

            if (collision.transform.CompareTag("Heal"))
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HealHit", transform);
                enemyDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
                DamageCheck(enemyDamage, collision.ClosestPoint(this.transform.position));
            }
        }

    }


    public void SetImportantPlayer(NewCharaterBase charaterBase)
    {
        unit = charaterBase;
        unit.unit = this;
        unit.rescueOn = true;
    }

}
