/*
 * Handles how an enemy character reacts to hits. OnCollisionEnter2D turns off box-collider contact
 * with characters tagged Player, Mercenary, Commander or Enemy, then passes every collision to
 * MyCollisionEnter. That method applies damage from EnemyBullet objects and healing from E_Heal
 * objects. MyTriggerEnter handles Bullet and Skilles hits: on the first hit it makes the shooter
 * the target and picks an attack position, and when a TONY-to-ALLICE character dies it plays a
 * boast or praise sound. When myNumber is 10, every health change also refreshes the boss health
 * display set up by SetShowBoss.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyBase : AIFunction
{
    private float playerDamage;
    public ShowBossHp showBoss;
    public Image showBossHp;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            // Each of the tagged cases calls for a BoxCollider2D on both objects. The pair keeps
            // ignoring each other after this call.
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
        if (collision.transform.CompareTag("Mercenary"))
        {
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
        if (collision.transform.CompareTag("Commander"))
        {
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }
        if (collision.transform.CompareTag("Enemy"))
        {
            Physics2D.IgnoreCollision(transform.GetComponent<BoxCollider2D>(), collision.gameObject.GetComponent<BoxCollider2D>());
        }

        MyCollisionEnter(collision);
    }

    public void MyCollisionEnter(Collision2D collision)
    {
        if (collision.gameObject.name != "BOOM" && collision.transform.CompareTag("EnemyBullet"))
        {
            // hitMe blocks collision damage after the first hit until something clears it, as
            // TargetDis does.
            if (lifeObj.gameObject.activeSelf && !hitMe)
            {
                playerDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage();

                // Damage is passed as a negative amount, and healing below as a positive one.
                DamageCheck(-playerDamage,collision.contacts[0].point);
                KnockBack(collision.transform, playerDamage);
                // Objects on the Skilles layer stay active after hitting, while all others are
                // switched off.
                if (collision.gameObject.layer != (int)LayerNumber.Skilles)
                    collision.gameObject.SetActive(false);


                hitMe = true;
                if (myNumber == 10)
                    ShowBoss();
            }
        }
        if (collision.transform.CompareTag("E_Heal"))
        {
            playerDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage();
            DamageCheck(playerDamage,collision.contacts[0].point);

            if (myNumber == 10)
                ShowBoss();
        }
    }

    public void MyTriggerEnter(Collider2D collision)
    {
        if(collision.gameObject.name != "BOOM" && collision.CompareTag("Bullet")|| collision.CompareTag("Skilles"))
        {
            if (!hitMe)
            {
                // The projectile's owner becomes the target. This must happen before
                // SetBestAttackPosition, which reads charObj.
                charObj = collision.GetComponent<AttackDamage>().GetOwner();

                SetBestAttackPosition();
                hitMe = true;

            }

            AttackDamage atk = collision.gameObject.GetComponent<AttackDamage>();

            playerDamage = atk.GetDamage();


            // Unlike the collision path, damage applies on every trigger hit here, and hitMe gates
            // only the retargeting.
            KnockBack(collision.transform, playerDamage);
            DamageCheck(-playerDamage, collision.ClosestPoint(transform.position));

            if (myNumber == 10)
                ShowBoss();


            // The check depends on the enum order, since it covers every value from TONY to ALLICE
            // inclusive.
            if(hp <= 0 && characterType >= CharacterType.TONY && characterType <= CharacterType.ALLICE)
            {
                
                if (atk.GetOwner().tag == "Player")
                {
                    // The sound key is the first adversary's myName2 plus a suffix, and it plays
                    // at that adversary's position.
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2 + "_boast", adversary[0].transform.position);
                }
                else if (atk.GetOwner().tag == "Commander" || atk.GetOwner().tag == "Mercenary")
                {
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2 + "_praise", adversary[0].transform.position);
                }
            }
        }
        if (collision.transform.CompareTag("E_Heal"))
        {
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_HealHit", transform);
            playerDamage = collision.gameObject.GetComponent<AttackDamage>().GetDamage(false);
            DamageCheck(playerDamage,collision.ClosestPoint(transform.position));

            if (myNumber == 10)
                ShowBoss();
        }
    }

    public void SetShowBoss(ShowBossHp t, int num, Image _hp)
    {
        showBoss = t;
        showBossHp = _hp;
        // Setting myNumber to 10 is what turns on the ShowBoss refreshes in the hit handlers.
        myNumber = num;
    }

    public void ShowBoss()
    {
        if (!showBoss.gameObject.activeSelf)
        {
            showBoss.gameObject.SetActive(true);
        }
        if (showBoss.GetBossHp(myNumber))
        {
            showBoss.SetBossHp(12);
        }
        // The bar shows the share of health left, so hp 30 of a maxHp of 120 fills a quarter of
        // it.
        showBossHp.fillAmount = hp / Data.maxHp;
    }
}
