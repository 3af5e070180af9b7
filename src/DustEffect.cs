/*
 * A dust puff that drifts, slows and fades out. SetPosition resets all state. Each frame, Update
 * fades alpha from 1 to 0 over fadeTime seconds and moves the puff along dir at a speed that falls
 * to zero. The puff deactivates once alpha reaches 0.
 */
using UnityEngine;

public class DustEffect : MonoBehaviour
{
    private SpriteRenderer sprite;

    private float time;
    private bool on;

    private float start;
    private float end;
    private float fadeTime;

    private Vector3 dir;
    private float moveSpeed;

    private Color fadeColor;
    private Color currentColor;

    private float currentSpeed;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();

        currentColor = sprite.color;

        // The fade goes from these values, so alpha starts at 1 whatever the sprite's original
        // alpha is.
        start = 1.0f;
        end = 0.0f;
    }

    void Update()
    {
        HideMove();

        transform.position += dir * moveSpeed * Time.deltaTime;
        // The deceleration equals the starting speed, so motion stops after one second for any
        // speed. Example: 2 units/s drops to 1 after half a second.
        moveSpeed += currentSpeed * Time.deltaTime * -1.0f;

        if (moveSpeed <= 0.0f)
            moveSpeed = 0.0f;
    }

    private void HideMove()
    {
        // Before SetPosition, fadeColor has alpha 0, so an unconfigured puff takes the else branch
        // and deactivates.
        if (fadeColor.a > 0.0f && !on)
        {
            // time runs from 0 to 1 over fadeTime. With fadeTime 0.5 it gains 2 per second. Lerp
            // clamps at 1, so alpha reaches exactly 0 and the else branch runs the next frame.
            time += Time.deltaTime / fadeTime;
            fadeColor.a = Mathf.Lerp(start, end, time);
            sprite.color = fadeColor;
        }
        else if (fadeColor.a == 0.0f && !on)
        {
            on = true;
            this.gameObject.SetActive(false);
        }
    }

    public void SetImage(Sprite _sprite)
    {
        sprite.sprite = _sprite;
    }

    public void SetPosition(Vector3 pt, Vector3 _dir, float scale, float _moveSpeed, float _time)
    {       
        transform.position = pt;
        transform.localScale = Vector2.one * scale;
        sprite.color = currentColor;
        fadeColor = currentColor;        
        time = 0.0f;        
        on = false;
        currentSpeed = _moveSpeed;
        moveSpeed = _moveSpeed;
        fadeTime = _time;        
        dir = _dir;
        // The caller's y is replaced with a random upward value from 0.15 to 0.7.
        dir.y = Random.Range(0.15f, 0.7f);
        this.gameObject.SetActive(true);
    }
}
