/*
 * Launches skills and visual effects by taking free objects from the SkillePool on this object's
 * first child, then placing and activating them. Each launcher returns silently when its pool has
 * no free object. Cooldowns per skill number live in a fixed table, and three colors are shared by
 * the rush and jump trails.
 */
using UnityEngine;

public class SkilleZip : MonoBehaviour
{
    private SkillePool skillePool;
    private float[] skillesDelay;
    public float[] SkilleDelay
    {
        get
        {
            return skillesDelay;
        }
    }

    private Color[] rushColor;
    public OBJDestroidPool oBJDestroidPool;

    public Sprite[] shiledImage;

    private void Awake()
    {
        skillePool = transform.GetChild(0).GetComponent<SkillePool>();
        // Indexed by skill number 0 to 12; GetSkilleDelay with any other number throws
        // IndexOutOfRangeException.
        skillesDelay = new float[13];
        skillesDelay[0] = 5.0f;
        skillesDelay[1] = 1.0f;
        skillesDelay[2] = 60.0f;
        skillesDelay[3] = 2.0f;
        skillesDelay[4] = 40.0f;
        skillesDelay[5] = 12.0f;
        skillesDelay[6] = 10.0f;
        skillesDelay[7] = 3.0f;
        skillesDelay[8] = 180.0f;
        skillesDelay[9] = 6.0f;
        skillesDelay[10] = 80.0f;
        skillesDelay[11] = 24.0f;
        skillesDelay[12] = 20.0f;
        // Color is a struct, so the new array holds transparent black and the lines below set each
        // entry in place; 135/255 is about 0.53.
        rushColor = new Color[3];
        rushColor[0].r = 0.0f;
        rushColor[0].g = 135.0f / 255.0f;
        rushColor[0].b = 1.0f;
        rushColor[0].a = 1.0f;
        rushColor[1].r = 135.0f / 255.0f;
        rushColor[1].g = 0.0f;
        rushColor[1].b = 1.0f;
        rushColor[1].a = 1.0f;
        rushColor[2].r = 0.0f;
        rushColor[2].g = 0.0f;
        rushColor[2].b = 1.0f;
        rushColor[2].a = 1.0f;
    }

    public float GetSkilleDelay(int num)
    {
        return skillesDelay[num];
    }

    public void BOOM(UnitBase obj, float damage, string _tag)
    {
        Boom _boom = skillePool.Pop_Boom();

        if(_boom == null)
        {
            return;
        }

        _boom.gameObject.tag = _tag;
        _boom.SetEffect(skillePool);

        // Maps the bullet tag to the tag of the units the bomb targets. For any other tag, unitTag
        // keeps the value from the previous call, which is null before the first call.
        if(_tag == "Bullet")
        {
            unitTag = "Enemy"; 
        }
        else if (_tag == "EnemyBullet")
        {
            unitTag = "Player";
        }

        _boom.SetPosition(obj.transform.position, obj.transform.eulerAngles, obj.transform.localScale,obj.transform.right.x,unitTag);

        _boom.SetDamage(obj, damage,damage);
        _boom.SetDamages();
        _boom.gameObject.SetActive(true);
    }

    public void SHIELD(Transform obj,string _tag)
    {
        Barrier _barrier = skillePool.Pop_Barrier();

        if(_barrier == null)
        {
            return;
        }


        _barrier.SetSplinter(oBJDestroidPool);
        Vector3 pt = obj.position;
        // Places the barrier 0.3 units ahead along the unit's facing; for example, at x 2.0 facing
        // left (right.x -1) it lands at 1.7.
        pt.x += 0.29999998f * obj.right.x;
        // Team 1 for enemy bullets and 0 otherwise; the team is also the index into shiledImage,
        // which therefore needs two sprites.
        int teamNum = 0;
        if(_tag == "EnemyBullet")
        {
            teamNum = 1;
        }
        else if(_tag == "Bullet")
        {
            teamNum = 0;
        }

        _barrier.SetPosition(pt, obj.eulerAngles,shiledImage[teamNum],teamNum);
        _barrier.gameObject.SetActive(true);
    }

    public void HEAL(UnitBase obj, float healAmount,string _tag)
    {
        HealBullet _healBullet = skillePool.Pop_HealBullet();

        if (_healBullet == null)
        {
            return;
        }

        _healBullet.SetEffect(skillePool);

        _healBullet.SetDamage(obj, healAmount,healAmount);

        _healBullet.SetPosition(_tag);

        _healBullet.gameObject.SetActive(true);
    }

    public void INVINCIBLE(Transform obj,float t)
    {
        Invincible _invincible = skillePool.Pop_Invincible();

        if (_invincible == null)
        {
            return;
        }

        _invincible.SetPosition(obj, t);
        _invincible.gameObject.SetActive(true);
    }

    public void RushEffect(Transform obj, Sprite type)
    {
        // Requests three trail copies, each with the next rushColor entry. It stops early if the
        // pool runs dry, so fewer than three may appear.
        for (int i = 0; i < 3; i++)
        {
            RushEffect _effect = skillePool.Pop_RushEffect();

            if (_effect == null)
            {
                return;
            }

            // The last argument grows with i: 150, 300 and 450.
            _effect.SetColor(type, rushColor[i], obj.position, obj.eulerAngles, 150 * (i + 1));
        }
    }

    public void DustRushEffect(Transform obj, Vector3 pt)
    {
        for (int i = 0; i < 3; i++)
        {
            DustEffect _effect = skillePool.Pop_DustEffect();

            if (_effect == null)
            {
                return;
            }

            _effect.transform.eulerAngles = obj.eulerAngles;
            // Dust moves against the unit's facing (-obj.right). size/speed falls between 0.3 and
            // 1.6; for example, 0.6/0.75 gives 0.8.
            float size = Random.Range(0.3f, 0.8f) * 1.0f;
            float speed = Random.Range(0.5f, 1.0f);
            _effect.SetPosition(pt, -obj.right, 1.0f, size/speed, speed);
        }
    }

    public void JumpEffect(Transform obj, Sprite type)
    {
        for (int i = 0; i < 3; i++)
        {
            JumpEffect _effect = skillePool.Pop_JumpEffect();

            if (_effect == null)
            {
                return;
            }

            // The last argument gives 250, 300 and 350 for the three copies.
            _effect.SetColor(type, rushColor[i], obj.position, obj.eulerAngles, 200 + (i + 1) * 50);
        }
    }
    public TelPo ufo;

    public bool teleportOn { set; get; }

    private string unitTag;

    public void TelePort(UnitBase obj)
    {
        // Hands the unit's Ani and transform to ufo, so ufo has to be assigned before this is
        // called.
        ufo.SetOner(obj.Ani,obj.transform);
    }

    
}
