/*
 * Keeps fixed-size pools of boss projectiles and of hit, particle and dust effects, each a list of
 * inactive instances parented under this object. Create methods instantiate bullet_size copies and
 * hand them to Push, which deactivates, reparents and appends them; projectile and particle types
 * also receive this pool through SetPool. Pop scans for the first inactive entry and returns it
 * without activating it, or null when every entry is active, because pools never grow on demand.
 * Effect pools are built in Start, and weapon pools only when SetCreate is called with a boss's
 * weapon.
 */
using System.Collections.Generic;
using UnityEngine;


public class BossBulletPool : MonoBehaviour
{
    List<Mole_Stone> moleStone_case;
    public Mole_Stone obj_moleStone;
    List<Hedgehog_Needle> needle_case;
    public Hedgehog_Needle obj_needle;
    List<Husky_Bone> bone_case;
    public Husky_Bone obj_bone;

    List<BossBeShot> beShot_case;
    public BossBeShot obj_beShot;

    List<BossParticle> beShot2_case;
    public BossParticle obj_beShot2;

    List<BossParticlePiece> beShot2Piece_case;
    public BossParticlePiece obj_beShot2Piece;

    List<Mantis_Knife> knife_case;
    public Mantis_Knife obj_knife;

    List<HermitCrab_Water> water_case;
    public HermitCrab_Water obj_water;
    /// <summary>
    /// Number of instances each Create call adds to its pool; the particle piece pool uses a fixed
    /// 150 instead.
    /// </summary>
    public int bullet_size;
    public EffectPool effectPool;
    List<DustEffect> dustEffect_case;
    public DustEffect obj_dustEffect;

    /// <summary>
    /// The same component as this one, handed to pooled objects through SetPool.
    /// </summary>
    BossBulletPool bossBulletPool;

    /// <summary>
    /// Pop_DustEffect picks indices 0 to 2, so at least three sprites are needed.
    /// </summary>
    public Sprite[] dustImage;
    /// <summary>
    /// Pop_BeShot2Piece picks indices 0 to 3, so at least four sprites are needed.
    /// </summary>
    public Sprite[] particleImage;

    /// <summary>
    /// Lists are created in Awake, which runs before any Start, so Start's pool creation and early
    /// SetCreate calls find them ready.
    /// </summary>
    private void Awake()
    {
        bossBulletPool = GetComponent<BossBulletPool>();
        moleStone_case = new List<Mole_Stone>();
        needle_case = new List<Hedgehog_Needle>();
        bone_case = new List<Husky_Bone>();
        beShot_case = new List<BossBeShot>();
        beShot2_case = new List<BossParticle>();
        beShot2Piece_case = new List<BossParticlePiece>();
        knife_case = new List<Mantis_Knife>();
        water_case = new List<HermitCrab_Water>();
        dustEffect_case = new List<DustEffect>();
    }
    private void Start()
    {
        BeShot_Create();
        DustEffect_Create();
    }
    public void SetCreate(int num)
    {
        // Matches num against BossWeapon values. An unmatched value creates nothing, and repeating
        // a weapon appends another bullet_size batch to its list.
        if(num == (int)BossWeapon.Mole)
        {
            Mole_Stone_Create();
        } else if(num == (int)BossWeapon.Hedgehog)
        {
            Hedgehog_Needle_Create();
        }else if(num == (int)BossWeapon.Husky)
        {
            Bone_Create();
        }else if(num == (int)BossWeapon.Mantis)
        {
            Knife_Create();
        }else if(num == (int)BossWeapon.HermitCrab)
        {
            Water_Create();
        }
    }

    public void DustEffect_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            DustEffect bullet = Instantiate(obj_dustEffect);
            Push_DustEffect(bullet);
        }
    }
    public void Push_DustEffect(DustEffect _obj)
    {
        // Being inactive is what marks an entry free for Pop.
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        dustEffect_case.Add(_obj);
    }

    public DustEffect Pop_DustEffect()
    {
        // Pop does not activate, so the caller must activate the object before the next Pop, or
        // the same entry comes back again.
        for (int i = 0; i < dustEffect_case.Count; i++)
        {
            if (!dustEffect_case[i].gameObject.activeInHierarchy)
            {
                DustEffect dust = dustEffect_case[i];
                // Each pop gets a random dust sprite from the first three images.
                dust.SetImage(dustImage[Random.Range(0, 3)]);
                return dust;
            }
        }
        return null;
    }




    public void Water_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            HermitCrab_Water bullet = Instantiate(obj_water);
            // Projectiles get this pool so they can reach it after launch.
            bullet.SetPool(bossBulletPool);
            Push_Water(bullet);
        }
    }
    public void Push_Water(HermitCrab_Water _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        water_case.Add(_obj);
    }

    public HermitCrab_Water Pop_Water()
    {
        // Linear scan from the front, so earlier entries are reused first; it returns null when
        // every water shot is active.
        for(int i =0;i< water_case.Count; i++)
        {
            if (!water_case[i].gameObject.activeInHierarchy)
            {
                return water_case[i];
            }
        }
        return null;
    }




    public void Knife_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            Mantis_Knife bullet = Instantiate(obj_knife);
            bullet.SetPool(bossBulletPool);
            Push_Knife(bullet);
        }
    }
    public void Push_Knife(Mantis_Knife _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        knife_case.Add(_obj);
    }

    public Mantis_Knife Pop_Knife()
    {
        for(int i =0;i< knife_case.Count; i++)
        {
            if (!knife_case[i].gameObject.activeInHierarchy)
            {
                return knife_case[i];
            }
        }
        return null;
    }




    // 피격 이펙트
    public void BeShot_Create()
    {
        // Each iteration fills two pools, so the hit and particle lists both get bullet_size
        // entries.
        for (int i = 0; i < bullet_size; i++)
        {
            BossBeShot bullet = Instantiate(obj_beShot);
            Push_BeShot(bullet);

            BossParticle particle = Instantiate(obj_beShot2);
            particle.SetPool(bossBulletPool);
            Push_BeShot2(particle);
        }

        // The piece pool size is fixed at 150 whatever bullet_size is.
        for(int i =0;i< 150; i++)
        {
            BossParticlePiece bullet = Instantiate(obj_beShot2Piece);
            Push_BeShot2Piece(bullet);
        }
    }
    public void Push_BeShot(BossBeShot _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        beShot_case.Add(_obj);
    }

    public BossBeShot Pop_BeShot()
    {
        for (int i = 0; i < beShot_case.Count; i++)
        {
            if (!beShot_case[i].gameObject.activeInHierarchy)
            {
                return beShot_case[i];
            }
        }
        return null;
    }
    public void Push_BeShot2(BossParticle _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        beShot2_case.Add(_obj);
    }

    public BossParticle Pop_BeShot2()
    {
        for (int i = 0; i < beShot2_case.Count; i++)
        {
            if (!beShot2_case[i].gameObject.activeInHierarchy)
            {
                return beShot2_case[i];
            }
        }
        return null;
    }
    public void Push_BeShot2Piece(BossParticlePiece _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        beShot2Piece_case.Add(_obj);
    }

    public BossParticlePiece Pop_BeShot2Piece()
    {
        for (int i = 0; i < beShot2Piece_case.Count; i++)
        {
            if (!beShot2Piece_case[i].gameObject.activeInHierarchy)
            {
                BossParticlePiece bullet = beShot2Piece_case[i];
                // Each piece gets one of the first four particle sprites at random.
                bullet.SetImage(particleImage[Random.Range(0, 4)]);
                return bullet;
            }
        }
        return null;
    }








    // 불릿
    public void Bone_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            // Bone pool, built only for the Husky weapon through SetCreate.
            Husky_Bone bullet = Instantiate(obj_bone);
            bullet.SetPool(bossBulletPool);
            Push_Bone(bullet);
        }
    }
    public void Push_Bone(Husky_Bone _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        bone_case.Add(_obj);
    }

    public Husky_Bone Pop_Bone()
    {
        for (int i = 0; i < bone_case.Count; i++)
        {
            if (!bone_case[i].gameObject.activeInHierarchy)
            {
                return bone_case[i];
            }
        }
        return null;
    }


    public void Mole_Stone_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            // Stone pool, built only for the Mole weapon through SetCreate.
            Mole_Stone bullet = Instantiate(obj_moleStone);
            bullet.SetPool(bossBulletPool);
            Push_Mole_Stone(bullet);
        }
    }
    public void Push_Mole_Stone(Mole_Stone _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        moleStone_case.Add(_obj);
    }

    public Mole_Stone Pop_Mole_Stone()
    {
        for(int i =0;i< moleStone_case.Count; i++)
        {
            if (!moleStone_case[i].gameObject.activeInHierarchy)
            {
                return moleStone_case[i];
            }
        }
        return null;
    }



    public void Hedgehog_Needle_Create()
    {
        for (int i = 0; i < bullet_size; i++)
        {
            // Needle pool, built only for the Hedgehog weapon through SetCreate.
            Hedgehog_Needle bullet = Instantiate(obj_needle);
            bullet.SetPool(bossBulletPool);
            Push_Hedgehog_Needle(bullet);
        }
    }

    public void Push_Hedgehog_Needle(Hedgehog_Needle _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        needle_case.Add(_obj);
    }

    public Hedgehog_Needle Pop_Hedgehog_Needle()
    {
        for (int i = 0; i < needle_case.Count; i++)
        {
            if (!needle_case[i].gameObject.activeInHierarchy)
            {
                return needle_case[i];
            }
        }
        return null;
    }



}
