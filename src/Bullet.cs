/*
 * Pooled projectile. SetGunSprite and SetTag configure it, SetPosition places it with random
 * spread, and Update moves it along its local right until it passes its range. Hitting ground, the
 * OBJ layer or an exposed opposing body plays the hit sound, shows an impact effect and disables
 * it. Clashing with an opposing bullet costs it hp equal to that bullet's damage.
 */
using UnityEngine;

public class Bullet : AttackDamage
{
    float moveSpeed;

    Vector3 currentPosition;

    float limitDistance;

    SpriteRenderer spriteRenderer;
    SpriteRenderer spriteRenderer2;

    DamageEffect effect;

    /// <summary>
    /// Cleared when a "Bullet"-tagged bullet touches a boss; set again by SetGunSprite or
    /// SetOnEffect.
    /// </summary>
    bool on;

    Vector3 randAngle;

    float hp;

    public float variation;

    string opposingBulletTag;
    int opposingLayer;

    string soundName;

    private void Awake()
    {
        spriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        spriteRenderer2 = transform.GetChild(1).GetComponent<SpriteRenderer>();
    }


    private void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.Self);
        // Distance is measured from the spawn point stored in SetPosition.
        if (Vector2.Distance(currentPosition, transform.position) > limitDistance)
        {
            SetDefaultEffect();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// opposingBulletTag is the other side's bullet tag and opposingLayer that side's layer (10
    /// against player bullets, 9 against enemy ones).
    /// </summary>
    public void SetTag(string _tag)
    {
        switch (_tag)
        {
            case "Bullet":
                opposingBulletTag = "EnemyBullet";
                opposingLayer = (int)LayerNumber.Enemy;
                break;
            case "EnemyBullet":
                opposingBulletTag = "Bullet";
                opposingLayer = (int)LayerNumber.Player;
                break;

            // Any other tag leaves the previous opposing values in place.
            default: break;
        }
    }

    public void SetGunSprite(Sprite sprite, Sprite sprite2 ,DamageEffect eft , int gunType, float _hp)
    {
        attackAttribute = false;
        spriteRenderer.sprite = sprite;
        spriteRenderer2.sprite = sprite2;
        effect = eft;

        on = true;

        hp = _hp;
    }

    void BulletHp(float d)
    {
        hp -= d;
        // Disabled at hp 0 or below. With hp 30, a 20-damage hit leaves 10 and a second one
        // reaches -10.
        if(hp <= 0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetPosition(Vector3 pt, Vector3 rt, float maxDis, float _moveSpeed , float _errorAngle , string _soundName)
    {
        soundName = _soundName;
        currentPosition = pt;
        // Range and speed are scaled: maxDis 800 gives 8 units, and speed 100 gives 10 units per
        // second.
        limitDistance = maxDis / 100f;
        moveSpeed = _moveSpeed * 0.1f;

        variation = rt.z;
        // Spread is centred on rt.z: with 90 and an error angle of 10, the angle lands between 85
        // and 95.
        rt.z = Random.Range(variation - _errorAngle / 2,  variation + _errorAngle / 2);
        transform.localEulerAngles = rt;

        transform.position = pt;
    }

    void SetEffect()
    {
        effect.SetPosition(transform.position,0);
        randAngle.z = Random.Range(0, 360);
        effect.transform.eulerAngles = randAngle;
    }
    void SetDefaultEffect()
    {
        effect.SetPosition(transform.position);
        randAngle.z = Random.Range(0, 360);
        effect.transform.eulerAngles = randAngle;
    }

    public void SetOnEffect(bool _on)
    {
        on = _on;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground") || collision.gameObject.layer == (int)LayerNumber.OBJ)
        {
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_GunHit" + soundName, transform.position);
            SetEffect();
            gameObject.SetActive(false);
        }
        // Opposing bodies count as hit only while their child 1 is active.
        if (collision.gameObject.layer == opposingLayer && collision.transform.GetChild(1).gameObject.activeSelf)
        {
            SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_GunHit" + soundName, transform.position);
            SetEffect();
            gameObject.SetActive(false);
        }

        // Later checks still run after an earlier branch disables the bullet in the same call.
        if (collision.CompareTag(opposingBulletTag))
        {
            AttackDamage attackDamage;
            attackDamage = collision.GetComponent<AttackDamage>();

            // Only this bullet's hp drops here, and only when neither side has attackAttribute
            // set.
            if (!attackAttribute && !attackDamage.attackAttribute)
            {
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_GunHit" + soundName, transform.position);
                SetEffect();

                BulletHp(attackDamage.GetDamage(false));
            }
        }

        if (collision.CompareTag("Boss") && transform.tag == "Bullet")
        {
            on = false;
        }
    }


}
