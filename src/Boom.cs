/*
 * Thrown bomb. SetPosition launches it with an impulse and spin. It disables itself on touching
 * ground, its target tag, a boss or the OBJ or Shield layers. Disabling spawns an explosion from
 * the effect pool, carrying the damage range cached by SetDamages. No explosion happens unless
 * SetEffect has supplied a pool.
 */
using UnityEngine;

public class Boom : AttackDamage
{
    Rigidbody2D _rigidbody2D;
    Vector2 power;
    SkillePool effectPool;
    float _maxDamage, _minDamage;
    string targetTag;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    private void OnDisable()
    {
        if (effectPool != null)
        {
            EffectOn();
        }
    }

    public void SetPosition(Vector2 pt, Vector3 rt, Vector3 s, float dir , string _tag)
    {
        if (dir < 0)
        {
            transform.eulerAngles = Vector3.up * 180;
        }
        else if (dir > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }


        transform.position = pt;
        transform.eulerAngles = rt;
        transform.localScale = s;

        _rigidbody2D.velocity = Vector3.zero;
        // The launch vector is this rotation's right with y replaced by a value from 1.4 to 1.7.
        // With zero rotation and y 1.55, the impulse is (7, 10.85).
        power = transform.right;
        power.y = Random.Range(1.4f, 1.7f);
        targetTag = _tag;

        gameObject.SetActive(true);
        _rigidbody2D.AddForce(power * 7, ForceMode2D.Impulse);
        _rigidbody2D.AddTorque(-10, ForceMode2D.Impulse);
    }

    public void SetEffect(SkillePool _effectPool)
    {
        effectPool = _effectPool;
    }

    public void SetDamages()
    {
        _maxDamage = GetMaxDamage();
        _minDamage = GetMinDamage();
        // Caches the range before SetDamage(0f), so EffectOn can hand the cached values to the
        // explosion.
        SetDamage(0f);
    }

    void EffectOn()
    {
        BoomEffect boomEffect = effectPool.Pop_BoomEffect2();
        if(boomEffect == null)
        {
            // An empty pool yields no explosion and no sound.
            return;
        }
        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_ExplosionBomb", transform.position);

        boomEffect.SetDamage(GetOwner(), _maxDamage, _minDamage);
        // The explosion is one unit larger than the bomb, e.g. bomb scale 0.5 gives 1.5.
        boomEffect.transform.localScale = Vector3.one * (transform.localScale.x + 1);
        boomEffect.SetKnockBackValue(1);

        Vector3 pt = transform.position;
        pt.y += 0.2f;
        boomEffect.transform.position = pt;

        boomEffect.SetTag(transform.tag);

        boomEffect.name = "BOOM";
        boomEffect.gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // targetTag is the tag passed to SetPosition; layers 14 and 15 also stop the bomb.
        if (collision.CompareTag("Ground") || collision.CompareTag(targetTag) || collision.CompareTag("Boss")
           || collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
        {
            gameObject.SetActive(false);
        }
    }

}
