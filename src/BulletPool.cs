/*
 * Object pool for four bullet prefabs and an empty-cartridge prefab. Awake creates the lists.
 * Start pre-instantiates bullet_size of each bullet type and emptyCartridge_size cartridges. Pop
 * methods hand out the first inactive instance found. Objects are never removed from a list; one
 * becomes available again when it is disabled. Bullet pops grow the pool when every instance is
 * busy, while Pop_EmptyCartridge returns null instead and Pop_CreateEmptyCartridge always adds a
 * new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
    List<Bullet> bullet1_case;
    public Bullet obj_bullet1;

    List<Bullet> bullet2_case;
    public Bullet obj_bullet2;

    List<Bullet> bullet3_case;
    public Bullet obj_bullet3;

    List<Bullet> bullet4_case;
    public Bullet obj_bullet4;

    public int bullet_size;

    List<EmptyCartridge> emptyCartridge_case;
    public EmptyCartridge obj_EmptyCartridge;

    public int emptyCartridge_size;

    private void Awake()
    {
        bullet1_case = new List<Bullet>();
        bullet2_case = new List<Bullet>();
        bullet3_case = new List<Bullet>();
        bullet4_case = new List<Bullet>();
        emptyCartridge_case = new List<EmptyCartridge>();
    }

    /// <summary>
    /// This runs after Awake has created the lists. A Pop_Bullet call made before Start grows the
    /// pool one instance at a time.
    /// </summary>
    private void Start()
    {
        Bullet_Create();
        EmptyCartridge_Create();
    }

    /// <summary>
    /// Example: bullet_size 20 creates 80 bullets, 20 per type.
    /// </summary>
    public void Bullet_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            Bullet _bullet1 = Instantiate(obj_bullet1);
            Push_Bullet1(_bullet1);

            Bullet _bullet2 = Instantiate(obj_bullet2);
            Push_Bullet2(_bullet2);

            Bullet _bullet3 = Instantiate(obj_bullet3);
            Push_Bullet3(_bullet3);

            Bullet _bullet4 = Instantiate(obj_bullet4);
            Push_Bullet4(_bullet4);
        }
    }

    /// <summary>
    /// Every pooled object is stored disabled and parented under the pool.
    /// </summary>
    public void Push_Bullet1(Bullet _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        bullet1_case.Add(_obj);
    }

    public Bullet Pop_Bullet1()
    {
        Bullet _bullet = null;

        // Linear scan, so its cost grows with the number of bullets of this type.
        for (int i = 0; i < bullet1_case.Count; i++)
        {
            // activeInHierarchy also reads false while the pool object itself is inactive, as long
            // as the bullets remain its children.
            if (!bullet1_case[i].gameObject.activeInHierarchy)
            {
                _bullet = bullet1_case[i];
                return _bullet;
            }
        }

        // Reaching here means no inactive bullet was found. The new one is returned disabled, so
        // the caller has to activate it.
        if (_bullet == null)
        {
            _bullet = Instantiate(obj_bullet1);
            Push_Bullet1(_bullet);
        }
        return _bullet;
    }

    public void Push_Bullet2(Bullet _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        bullet2_case.Add(_obj);
    }

    /// <summary>
    /// Same as Pop_Bullet1, for obj_bullet2.
    /// </summary>
    public Bullet Pop_Bullet2()
    {
        Bullet _bullet = null;

        for (int i = 0; i < bullet2_case.Count; i++)
        {
            if (!bullet2_case[i].gameObject.activeInHierarchy)
            {
                _bullet = bullet2_case[i];
                return _bullet;
            }
        }

        if (_bullet == null)
        {
            _bullet = Instantiate(obj_bullet2);
            Push_Bullet2(_bullet);
        }

        return _bullet;
    }

    public void Push_Bullet3(Bullet _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        bullet3_case.Add(_obj);
    }

    /// <summary>
    /// Same as Pop_Bullet1, for obj_bullet3.
    /// </summary>
    public Bullet Pop_Bullet3()
    {
        Bullet _bullet = null;

        for (int i = 0; i < bullet3_case.Count; i++)
        {
            if (!bullet3_case[i].gameObject.activeInHierarchy)
            {
                _bullet = bullet3_case[i];
                return _bullet;
            }
        }

        if (_bullet == null)
        {
            _bullet = Instantiate(obj_bullet3);
            Push_Bullet3(_bullet);
        }

        return _bullet;
    }

    public void Push_Bullet4(Bullet _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        bullet4_case.Add(_obj);
    }

    /// <summary>
    /// Same as Pop_Bullet1, for obj_bullet4.
    /// </summary>
    public Bullet Pop_Bullet4()
    {
        Bullet _bullet = null;

        for (int i = 0; i < bullet4_case.Count; i++)
        {
            if (!bullet4_case[i].gameObject.activeInHierarchy)
            {
                _bullet = bullet4_case[i];
                return _bullet;
            }
        }

        if (_bullet == null)
        {
            _bullet = Instantiate(obj_bullet4);
            Push_Bullet4(_bullet);
        }

        return _bullet;
    }


    public void EmptyCartridge_Create()
    {
        for (int i = 0; i < emptyCartridge_size; i++)
        {
            EmptyCartridge _emptyCartridge = Instantiate(obj_EmptyCartridge);
            Push_EmptyCartridge(_emptyCartridge);
        }
    }

    public void Push_EmptyCartridge(EmptyCartridge _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        emptyCartridge_case.Add(_obj);
    }

    public EmptyCartridge Pop_EmptyCartridge()
    {
        for (int i = 0; i < emptyCartridge_case.Count; i++)
        {
            if (!emptyCartridge_case[i].gameObject.activeInHierarchy)
            {
                return emptyCartridge_case[i];
            }
        }
        // Null when every cartridge is active; callers must check for it or use
        // Pop_CreateEmptyCartridge.
        return null;
    }

    public EmptyCartridge Pop_CreateEmptyCartridge()
    {
        // Always instantiates, even when a disabled cartridge is free.
        EmptyCartridge _emptyCartridge = Instantiate(obj_EmptyCartridge);
        Push_EmptyCartridge(_emptyCartridge);
        return _emptyCartridge;
    }
}
