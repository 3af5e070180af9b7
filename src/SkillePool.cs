/*
 * Keeps ten pools of reusable skill objects and effects, each a list of instances cloned from its
 * prefab field. Awake creates the empty lists, then Start fills every pool with boom_size inactive
 * copies through the matching Create and Push pair. Push deactivates an object, parents it under
 * this pool and appends it to the list. Pop scans its list in order and returns the first entry
 * that is not active in the hierarchy, or null if all are in use. Pop only finds the object and
 * hands it back; the caller activates it, and the object counts as free again once it is
 * deactivated.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class SkillePool : MonoBehaviour
{
    private List<Boom> boom_case;
    public  Boom obj_boom;
    private List<Barrier> barrier_case;
    public Barrier obj_barrier;
    /// <summary>
    /// Count of instances made for every pool, not just bombs; for example, 8 gives 8 bombs, 8
    /// barriers and so on. Zero leaves all pools empty, so every Pop returns null.
    /// </summary>
    public int boom_size;
    private List<HealBullet> healBullet_case;
    public HealBullet obj_healBullet;
    private List<BoomOBJ> boomEffect_case;
    public BoomOBJ obj_boomEffect;
    private List<BoomEffect> boomEffect2_case;
    public BoomEffect obj_boomEffect2;
    private List<GameObject> healEffect_case;
    public GameObject obj_healEffect;
    private List<Invincible> invincible_case;
    public Invincible obj_invincible;
    private List<RushEffect> rushEffect_case;
    public RushEffect obj_rushEffect;
    private List<JumpEffect> jumpEffect_case;
    public JumpEffect obj_jumpEffect;
    private List<DustEffect> dustEffect_case;
    public DustEffect obj_dustEffect;
    /// <summary>
    /// Pop_DustEffect picks index 0, 1 or 2 here, so this array needs at least three sprites.
    /// </summary>
    public Sprite[] dustImage;

    /// <summary>
    /// The lists are made here so they exist before the Create calls in Start add to them.
    /// </summary>
    private void Awake()
    {
        boom_case = new List<Boom>();
        barrier_case = new List<Barrier>();
        healBullet_case = new List<HealBullet>();
        boomEffect_case = new List<BoomOBJ>();
        boomEffect2_case = new List<BoomEffect>();
        healEffect_case = new List<GameObject>();
        invincible_case = new List<Invincible>();
        rushEffect_case = new List<RushEffect>();
        jumpEffect_case = new List<JumpEffect>();
        dustEffect_case = new List<DustEffect>();
    }

    /// <summary>
    /// Fills each pool once; calling a Create method again adds boom_size more instances to that
    /// pool rather than replacing them.
    /// </summary>
    private void Start()
    {
        Boom_Create();
        Barrier_Create();
        HealBullet_Create();
        BoomEffect_Create();
        BoomEffect2_Create();
        HealEffect_Create();
        Invincible_Create();
        RushEffect_Create();
        JumpEffect_Create();

        DustEffect_Create();
    }

    public void DustEffect_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            DustEffect _dust = Instantiate(obj_dustEffect);
            Push_DustEffect(_dust);
        }
    }

    /// <summary>
    /// Appends without checking, so pushing an object that is already in the list adds a second
    /// entry for it.
    /// </summary>
    public void Push_DustEffect(DustEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        dustEffect_case.Add(_obj);
    }

    /// <summary>
    /// Returns the first inactive dust effect with a fresh random sprite, or null when every one is
    /// active. It does not activate the effect, so two calls with nothing activated between them
    /// return the same object.
    /// </summary>
    public DustEffect Pop_DustEffect()
    {
        for (int i = 0; i < dustEffect_case.Count;i++)
        {
            if (dustEffect_case[i].gameObject.activeInHierarchy == false)
            {

                DustEffect d = dustEffect_case[i];

                // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or
                // 2.
                d.SetImage(dustImage[Random.Range(0, 3)]);

                return d;
            }
        }

        return null;
    }

    public void JumpEffect_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            JumpEffect _jumpEffect = Instantiate(obj_jumpEffect);
            Push_JumpEffect(_jumpEffect);
        }
    }

    public void RushEffect_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            RushEffect _rushEffect = Instantiate(obj_rushEffect);
            Push_RushEffect(_rushEffect);
        }
    }

    public void Invincible_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            Invincible _invincible = Instantiate(obj_invincible);
            Push_Invincible(_invincible);
        }
    }

    public void Boom_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            Boom _boom = Instantiate(obj_boom);

            Push_Boom(_boom);
        }
    }

    public void Barrier_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            Barrier _barrier = Instantiate(obj_barrier);
            Push_Barrier(_barrier);
        }
    }

    public void HealBullet_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            HealBullet _healBullet = Instantiate(obj_healBullet);
            Push_HealBullet(_healBullet);
        }
    }

    public void BoomEffect_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            BoomOBJ _boomEffect = Instantiate(obj_boomEffect);
            Push_BoomEffect(_boomEffect);
        }
    }

    public void BoomEffect2_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            BoomEffect _boomEffect = Instantiate(obj_boomEffect2);
            Push_BoomEffect2(_boomEffect);
        }
    }

    /// <summary>
    /// Heal effects are pooled as plain GameObjects, so Pop_HealEffect hands back the object itself
    /// rather than a component.
    /// </summary>
    public void HealEffect_Create()
    {
        for (int i = 0; i < boom_size; i++)
        {
            GameObject _healEffect = Instantiate(obj_healEffect);
            Push_HealEffect(_healEffect);
        }
    }

    public void Push_JumpEffect(JumpEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        jumpEffect_case.Add(_obj);
    }

    public void Push_RushEffect(RushEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        rushEffect_case.Add(_obj);
    }

    public void Push_Boom(Boom _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        boom_case.Add(_obj);
    }

    public void Push_Invincible(Invincible _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        invincible_case.Add(_obj);
    }

    /// <summary>
    /// Same scan as the other Pop methods: first entry whose object is inactive in the hierarchy,
    /// else null.
    /// </summary>
    public Boom Pop_Boom()
    {
        for(int i = 0; i < boom_case.Count;i++)
        {
            // activeInHierarchy is false when the object or any parent is inactive, so every entry
            // still parented under an inactive pool looks free.
            if(boom_case[i].gameObject.activeInHierarchy == false)
            {
                return boom_case[i];
            }
        }

        return null;
    }

    public void Push_Barrier(Barrier _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        barrier_case.Add(_obj);
    }

    public Barrier Pop_Barrier()
    {
        for (int i = 0; i < barrier_case.Count; i++)
        {
            if (barrier_case[i].gameObject.activeInHierarchy == false)
            {
                return barrier_case[i];
            }
        }

        return null;
    }



    public void Push_HealBullet(HealBullet _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        healBullet_case.Add(_obj);
    }

    public JumpEffect Pop_JumpEffect()
    {
        for (int i = 0; i < jumpEffect_case.Count; i++)
        {
            if (jumpEffect_case[i].gameObject.activeInHierarchy == false)
            {
                return jumpEffect_case[i];
            }
        }

        return null;
    }

    public RushEffect Pop_RushEffect()
    {
        for (int i = 0; i < rushEffect_case.Count; i++)
        {
            if (rushEffect_case[i].gameObject.activeInHierarchy == false)
            {
                return rushEffect_case[i];
            }
        }

        return null;
    }

    public HealBullet Pop_HealBullet()
    {
        for (int i = 0; i < healBullet_case.Count; i++)
        {
            if (healBullet_case[i].gameObject.activeInHierarchy == false)
            {
                return healBullet_case[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Calling .gameObject on a GameObject returns the object itself, so this matches the
    /// component-based Push methods.
    /// </summary>
    public void Push_HealEffect(GameObject _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        healEffect_case.Add(_obj);
    }

    public Invincible Pop_Invincible()
    {
        for (int i = 0; i < invincible_case.Count; i++)
        {
            if (invincible_case[i].gameObject.activeInHierarchy == false)
            {
                return invincible_case[i];
            }
        }

        return null;
    }

    public GameObject Pop_HealEffect()
    {
        for (int i = 0; i < healEffect_case.Count; i++)
        {
            if (healEffect_case[i].gameObject.activeInHierarchy == false)
            {
                return healEffect_case[i];
            }
        }

        return null;
    }

    public void Push_BoomEffect(BoomOBJ _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        boomEffect_case.Add(_obj);
    }

    public BoomOBJ Pop_BoomEffect()
    {
        for (int i = 0; i < boomEffect_case.Count; i++)
        {
            if (boomEffect_case[i].gameObject.activeInHierarchy == false)
            {
                return boomEffect_case[i];
            }
        }

        return null;
    }

    
    /// <summary>
    /// Puts a BoomEffect in boomEffect2_case, which is separate from the BoomOBJ list behind
    /// Push_BoomEffect.
    /// </summary>
    public void Push_BoomEffect2(BoomEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        boomEffect2_case.Add(_obj);
    }

    /// <summary>
    /// Serves the BoomEffect pool; Pop_BoomEffect serves the separate BoomOBJ pool, so callers pick
    /// the one whose type they need.
    /// </summary>
    public BoomEffect Pop_BoomEffect2()
    {
        for (int i = 0; i < boomEffect2_case.Count; i++)
        {
            if (boomEffect2_case[i].gameObject.activeInHierarchy == false)
            {
                return boomEffect2_case[i];
            }
        }

        return null;
    }

    

    
}
