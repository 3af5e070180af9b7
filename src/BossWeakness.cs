/*
 * Child trigger that acts as a boss's weak point. A bullet entering it deals full damage to the
 * parent BossBase. hitCount on the boss then blocks further weak-point hits until a bullet leaves
 * the trigger.
 */
using UnityEngine;

public class BossWeakNess : MonoBehaviour
{
    BossBase boss;
    Vector3 currentPosition;
    private void Awake()
    {
        currentPosition = transform.localPosition;
        boss = transform.parent.GetComponent<BossBase>();
    }
    private void Update()
    {
        // Restores the local offset captured in Awake on every frame, keeping the trigger at that
        // spot on the parent.
        transform.localPosition = currentPosition;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet") &&boss.GetDamageCheck()&& boss.hitCount==0)
        {
            AttackDamage getCol = collision.GetComponent<AttackDamage>();
            boss.hitCount = 1;
            boss.SetDamage(getCol, getCol.GetDamage(true), collision.transform.right, collision.ClosestPoint(collision.transform.position),true);
            boss.BeShot2Effect(collision.transform.position,2f);
            if (collision.gameObject.layer != (int)LayerNumber.Skilles)
            {
                // Skill-layer bullets skip this effect call but are still deactivated below.
                collision.GetComponent<Bullet>().SetOnEffect(false);
            }
            collision.gameObject.SetActive(false);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet")&&boss.hitCount==1)
        {
            boss.hitCount = 0;
        }
    }
}
