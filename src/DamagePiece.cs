/*
 * A single pooled sprite shard. SetPosition sets its color, material, scale, direction, speed and
 * lifetime, and then activates it. Update hides it once the lifetime has passed. While moving, it
 * drifts along dir and shrinks to nothing.
 */
using UnityEngine;

public class DamagePiece : MonoBehaviour
{
    private SpriteRenderer sprite;
    private float delay;
    private float time;
    private bool on;
    private float start;
    private float end;
    private float fadeTime;
    private Vector3 dir;
    private float moveSpeed;
    private float delay2;
    private Vector3 scale;
    private bool moving;
    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        start = 1;
        end = 0;
    }

    private void Update()
    {
        delay2 += Time.deltaTime;
        if (delay2 > fadeTime)
        {
            delay2 = 0;
            this.gameObject.SetActive(false);
        }
        if (moving)
        {
            HideMove();
            this.transform.position += dir * moveSpeed * Time.deltaTime;
        }

    }

    private void HideMove()
    {
        if (transform.localScale.x > 0 && !on)
        {
            // time is elapsed time over fadeTime, so with fadeTime 0.1 the scale halves after 0.05
            // seconds. Lerp clamps at 1, so the scale reaches exactly 0, and the next branch then
            // hides the piece.
            time += Time.deltaTime / fadeTime;
            transform.localScale = scale * Mathf.Lerp(start, end, time);
        }
        else if (transform.localScale.x == 0 && !on)
        {
            on = true;
            this.gameObject.SetActive(false);
        }
    }

    public void SetPosition(Color color, Vector2 _scale, Material material, Vector3 _dir, float _moveSpeed, float _time, bool type)
    {
        time = 0;
        on = false;
        this.transform.localScale = _scale;
        scale = _scale;
        sprite.color = color;
        sprite.material = material;
        moveSpeed = _moveSpeed;
        fadeTime = _time;
        dir = _dir;
        this.gameObject.SetActive(true);
        moving = type;
    }
}
