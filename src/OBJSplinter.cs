/*
 * Debris piece from OBJDestroidPool: SetPosition places, shows and flings it, and Update switches
 * it off after 3 seconds so the pool can hand it out again.
 */
using UnityEngine;

public class OBJSplinter : MonoBehaviour {
    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer spriteRenderer;
    private CapsuleCollider2D capsuleCollider2D;

    private float delay;
    private void Awake()
    {
        capsuleCollider2D = GetComponent<CapsuleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        delay += Time.deltaTime;
        if(delay > 3)
        {
            gameObject.SetActive(false);
            delay = 0;
        }
        
    }

    public void SetPosition(Sprite sprite ,Vector3 pt,Vector3 rt, Vector3 dir)
    {
        // The components are looked up on first use and kept after that.
        if (_rigidbody2D == null)
        {
            _rigidbody2D = GetComponent<Rigidbody2D>();
        }

        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        spriteRenderer.sprite = sprite;
        // Resetting delay gives a reused piece its full 3 seconds.
        delay = 0;
        transform.position = pt;
        
        gameObject.SetActive(true);
        // The upward part is random from 0 to 2, and the impulse is 4 to 5 times dir.
        dir.y =Random.Range(0f, 2f);
        _rigidbody2D.AddForce(dir * Random.Range(4f, 5f), ForceMode2D.Impulse);
        _rigidbody2D.AddTorque(-dir.x * 0.1f, ForceMode2D.Impulse);
    }
}
