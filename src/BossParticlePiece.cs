/*
 * A physics shard. SetPosition activates it, scales it and gives it a random impulse and a spin,
 * with its collider turned off. Update turns the collider back on once the shard falls and
 * deactivates it after three seconds.
 */
using UnityEngine;

public class BossParticlePiece : MonoBehaviour
{
    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer sprite;
    private CapsuleCollider2D capsuleCollider2D;

    private float delay;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        capsuleCollider2D = GetComponent<CapsuleCollider2D>();
    }

    void Update()
    {
        delay += Time.deltaTime;

        if (delay > 3)
        {
            this.gameObject.SetActive(false);
            delay = 0;
        }

        // The collider stays off while the shard rises and turns on once vertical velocity turns
        // downward, so it collides only on the way down.
        if(_rigidbody2D.velocity.y < 0)
        {
            capsuleCollider2D.enabled = true;
        }

    }

    public void SetImage(Sprite _sprite)
    {
        if (sprite == null)
        {
            sprite = GetComponent<SpriteRenderer>();
        }

        sprite.sprite = _sprite;       
    }

    public void SetPosition(Color _color, float _scale, Vector3 _dir)
    {            

        if (capsuleCollider2D == null)
        {
            capsuleCollider2D = GetComponent<CapsuleCollider2D>();
        }

        this.gameObject.SetActive(true);
        // Example: _scale 1 gives a size of 1.4, and _scale 0 gives 1.0.
        transform.localScale = Vector3.one * (1.0f + _scale * 0.4f);
        // The impulse is the direction times a random 1 to 6 times _scale, so a _scale of 0 adds
        // no force. The torque is against the sign of the direction's x.
        _rigidbody2D.AddForce(_dir* Random.Range(1.0f, 6.0f)*_scale, ForceMode2D.Impulse);        
        _rigidbody2D.AddTorque(-(_dir.x * 0.05f), ForceMode2D.Impulse);

        sprite.color = _color;

        capsuleCollider2D.enabled = false;
    }
}
