/*
 * Pools three kinds of effect as inactive children of this object. Start builds obj_size
 * DamageEffects, obj_size fire effects and 300 DamagePieces. Each Pop returns the first entry that
 * is not active in the hierarchy, or null when all are in use. The lists never grow, and a Pop
 * before Start finds them empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectPool : MonoBehaviour
{
    private List<DamageEffect> damageEffect_case;
    public DamageEffect obj_damageEffect;
    private List<DamagePiece> damagePiece_case;
    public DamagePiece obj_damagePiece;
    private List<GameObject> fireEffect_case;
    public GameObject obj_fireEffect;
    public int obj_size;
    private EffectPool effectPool;
    private void Awake()
    {
        damageEffect_case = new List<DamageEffect>();
        fireEffect_case = new List<GameObject>();
        damagePiece_case = new List<DamagePiece>();
        effectPool = GetComponent<EffectPool>();
    }
    void Start ()
    {
       Effect_Create();
    }


    public void Effect_Create()
    {
        for (int i = 0; i < obj_size; ++i)
        {
            DamageEffect effect = Instantiate(obj_damageEffect);
            Push_Effect(effect);
            // Each DamageEffect is given this pool, and it pops its pieces from it.
            effect.SetPool(effectPool);
            GameObject fire = Instantiate(obj_fireEffect);
            Push_FireEffect(fire);
        }
        for(int i = 0; i < 300; ++i)
        {
            DamagePiece d_Piece = Instantiate(obj_damagePiece);
            Push_DamagePiece(d_Piece);
        }
    }

    public void Push_DamagePiece(DamagePiece _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = this.transform;
        damagePiece_case.Add(_obj);
    }

    public DamagePiece Pop_DamagePiece()
    {
        for(int i = 0; i < damagePiece_case.Count; ++i)
            if (!damagePiece_case[i].gameObject.activeInHierarchy)
                return damagePiece_case[i];
        
        return null;
    }


    public void Push_Effect(DamageEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = this.transform;
        damageEffect_case.Add(_obj);
    }

    public DamageEffect Pop_Effect()
    {
        for (int i = 0; i < damageEffect_case.Count; ++i)
            if (!damageEffect_case[i].gameObject.activeInHierarchy)
                return damageEffect_case[i];
        return null;
    }

    public void Push_FireEffect(GameObject _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = this.transform;
        fireEffect_case.Add(_obj);
    }

    public GameObject Pop_FireEffect()
    {
        for (int i = 0; i < fireEffect_case.Count; ++i)
            if (!fireEffect_case[i].gameObject.activeInHierarchy)
                return fireEffect_case[i];
        return null;
    }
}
