/*
 * Holds one attack's damage range, owner and knockback value; GetDamage rolls a value in that
 * range and can add it to the owner's accumulationDamage.
 */
using UnityEngine;

public class AttackDamage : MonoBehaviour {
	private float maxDamage;
	private float minDamage;
	private UnitBase gunOwner;
	public bool attackAttribute;
	private float knockBackValue;

	public void SetDamage(UnitBase obj, float _maxDamage, float _minDamage)
    {
        gunOwner = obj;
        maxDamage = _maxDamage;
        minDamage = _minDamage;
    }
    /// <summary>
    /// Making both bounds equal gives a fixed damage; the owner is left as it was, so GetDamage
    /// with on true needs an earlier owner-setting call.
    /// </summary>
    public void SetDamage(float _damage)
    {
        maxDamage = _damage;
        minDamage = _damage;
    }

	public float GetDamage(bool on = true)
	{
        float damage = Random.Range(minDamage, maxDamage);
        if (on)
        {
            gunOwner.accumulationDamage += damage;
        }
		return damage;
	}

	public float GetMinDamage()
	{
		return minDamage;
	}

	public float GetMaxDamage()
	{
		return maxDamage;
	}
    public UnitBase GetOwner()
    {
        return gunOwner;
    }

	public void SetKnockBackValue(float multi)
	{
		knockBackValue = multi;
	}

	public float GetKnockBackValue()
	{
		return knockBackValue;
	}

	//배율 계산
	public int MutiValue(int s)
	{
		// Maps 2 to 2, 3 to 4, 4 to 8 and 5 to 15; any other input gives 1.
		if(s == 2)
		{
			s = 2;
		}
		else if(s == 3)
		{
			s = 4;
		}
		else if(s == 4)
		{
			s = 8;
		}
		else if(s == 5)
		{
			s = 15;
		}
		else
		{
			s = 1;
		}
		return s;
	}
}
