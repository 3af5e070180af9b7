/*
 * Spawns short-lived DamagePiece sprites from an EffectPool, which SetPool must supply first. Both
 * SetPosition overloads walk a zigzag out from the hit point. Each step moves 0.1 units at the
 * current angle, and then the angle jumps by about 137 degrees. A piece starts at each step's
 * start and flies along that step's direction. The one-argument overload releases eight default
 * pieces through Update, with random gaps of 0 to 0.05 seconds. The other overload emits sixteen
 * pieces at once and then hides itself, while the pieces carry on as separate pooled objects.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour 
{
    public Material[] material;
    private Color color;
    private EffectPool effectPool;
    private float x;
    private float y;
    private float angle;
    private float r;
    private float segments;
    private int count;
    private float randTime;
    private float delay;
    private Vector3 createPt;
    private int createNum;
    private bool on;

    private Vector3 pt;
    private Vector3 dir;
    private float dis;
    private float time;
    private float speed;
    private Vector2 scale;

    private void Update()
    {
        if(on)
        {
            delay += Time.deltaTime;
            if (delay > randTime)
            {
                SetPiece();
                delay = 0;
            }
        }
    }

    private void SetPiece()
    {
        x = Mathf.Cos(Mathf.Deg2Rad * angle) * r;
        y = Mathf.Sin(Mathf.Deg2Rad * angle) * r;
        // segments / 3 + 1 is 8, and 8 × 360 / 21 is about 137.1 degrees per piece.
        for (int j = 0; j < segments / 3 + 1; ++j)
            angle += 360 / segments;
        pt = createPt;
        createPt.Set(pt.x + x, pt.y + y, 0);
        dir = (createPt - pt).normalized;
        CreateDefaultPiece(pt, count % 2);
        ++count;
        randTime = Random.Range(0f, 0.05f);
        // After the eighth piece, count resets and the effect hides itself, so it can be popped
        // again.
        if(count >= 8)
        {
            count = 0;
            on = false;
            this.gameObject.SetActive(false);
        }
    }

    public void SetPool(EffectPool _effectPool)
    {
        effectPool = _effectPool;
    }

    public void SetPosition(Vector3 _pt)
    {
        r = 0.1f;
        segments = 21;
        angle = Random.Range(0, 360);
        _pt.Set(_pt.x + Random.Range(-0.05f, 0.05f), _pt.y + Random.Range(-0.05f, 0.05f), 0);
        createPt = _pt;
        on = true;
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// A one-argument call binds to the overload above, because C# prefers the candidate that needs
    /// no optional parameter filled in. This overload runs only when num is passed.
    /// </summary>
    public void SetPosition(Vector3 _pt, int num = 0)
    {
        r = 0.1f;
        segments = 21;
        angle = Random.Range(0, 360);
        _pt.Set(_pt.x + Random.Range(-0.02f, 0.02f), _pt.y + Random.Range(-0.02f, 0.02f), 0);
        
        for (int i = 0; i < 16; ++i)
        {
            x = Mathf.Cos(Mathf.Deg2Rad * angle) * r;
            y = Mathf.Sin(Mathf.Deg2Rad * angle) * r;
            
            for (int j = 0; j < segments / 3 + 1; ++j)
                angle += 360 / segments;
            
            pt = _pt;
            _pt.Set(pt.x + x, pt.y + y, 0);
            dir = (_pt - pt).normalized;
            // num 0 gives normal pieces, and any other value gives boss pieces. i % 2 alternates
            // between the first two materials.
            if (num == 0)
            {
                CreatePiece(pt, i % 2);
            }
            else if (num != 0)
                CreateBossPiece(pt, i % 2, num);
            
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// These pieces are bluish: blue is at full and red is a fraction of green. With a fixed
    /// 0.05-second life and moving set to false, the piece neither moves nor shrinks.
    /// </summary>
    private void CreateDefaultPiece(Vector3 pt, int num)
    {
        DamagePiece damagePiece = effectPool.Pop_DamagePiece();
        if (damagePiece == null) return;
        color.g = Random.Range(200f, 241f) / 255f;
        color.b = 1;
        color.r = color.g * Random.Range(0.5f, 0.9f);
        color.a = 1;
        damagePiece.transform.position = pt;
        scale = transform.localScale * Random.Range(0.5f, 1.5f);
        dis = Random.Range(0.15f, 0.45f);
        time = 0.05f;
        speed = dis / time;
        damagePiece.SetPosition(color, scale, material[num], dir, speed, time, false);
    }
    private void CreatePiece(Vector3 pt,int num)
    {
        DamagePiece damagePiece = effectPool.Pop_DamagePiece();
        if (damagePiece == null) return;
        color.r = 1;
        color.g = Random.Range(0.65f, 1f);
        color.b = color.g * Random.Range(0.4f, 0.9f);
        color.a = 1;
        damagePiece.transform.position = pt;
        scale = transform.localScale * Random.Range(0.8f, 1.5f);
        dis = Random.Range(0.15f, 0.45f);
        time = Random.Range(0.03f, 0.2f);
        // speed = dis / time makes the piece cover dis over its life. For example, dis 0.3 and
        // time 0.1 give speed 3.
        speed = dis / time;
        damagePiece.SetPosition(color, scale, material[num], dir, speed, time, true);
    }
    private void CreateBossPiece(Vector3 pt, int num,int _scale)
    {
        DamagePiece damagePiece = effectPool.Pop_DamagePiece();
        if (damagePiece == null) return;
        color.r = 1;
        color.g = Random.Range(0.3f, 0.5f);
        color.b = color.g * Random.Range(0.4f, 0.9f);
        color.a = 1;
        damagePiece.transform.position = pt;
        
        // Both bounds are the same, so boss pieces are always twice the local scale.
        scale = transform.localScale * Random.Range(2f, 2f);
        dis = Random.Range(0.2f, 0.6f);
        time = Random.Range(0.06f, 0.4f);
        speed = dis / time;
        damagePiece.SetPosition(color, scale, material[num], dir, speed, time, true);
    }   
}
