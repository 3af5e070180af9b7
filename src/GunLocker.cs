/*
 * Spawns pooled projectiles for four gun types, with a muzzle flash for each projectile and a
 * cartridge casing for each shot. CreateBullet picks sprite offsets from the shooter's tag,
 * dispatches on the gun type and then ejects a casing. Each gun method pops a bullet from its own
 * pool list, configures it and activates it. Start must run first, because both pools are read
 * from the first two children.
 */
using UnityEngine;

public class GunLocker : MonoBehaviour
{
	BulletPool bulletPool;
	EffectPool effectPool;
	public Sprite[] gunSprite;
	public Sprite[] gunEffect;
	/// <summary>
	/// 0 for player shots and 4 for tag EnemyBullet; it offsets gunSprite so the enemy sprites
	/// follow the four player ones, and offsets gunEffect by half that amount.
	/// </summary>
	int typeGun = 0;
	int divide = 0;
	// Start is called before the first frame update
	void Start()
	{
		bulletPool = transform.GetChild(0).GetComponent<BulletPool>();
		effectPool = transform.GetChild(1).GetComponent<EffectPool>();
	}

	public void CreateBullet(TypeOfGun type, UnitBase obj, Vector3 rt, Vector3 pt, float b_dis,float b_sp, float _m, float _n, float _error, string _tag,float bHp)
	{
		typeGun = 0;
		if (_tag == "EnemyBullet")
		{
			typeGun = 4;
		}
		divide = typeGun / 4;
		switch (type)
		{
			case TypeOfGun.MACHINEGUN:
				MachineGun(obj,rt,pt,b_dis,b_sp,_m,_n,_error,_tag,(int)type,bHp);
				break;
			case TypeOfGun.SNIPERRIFLE:
				SniperRifle(obj, rt, pt, b_dis, b_sp, _m, _n, _error, _tag, (int)type, bHp);
				break;
			case TypeOfGun.SHOTGUN:
				ShotGun(obj, rt, pt, b_dis, b_sp, _m, _n, _error, _tag, (int)type, bHp);
				break;
			case TypeOfGun.LIGHTMACHINEGUN:
				LightMachineGun(obj, rt, pt, b_dis, b_sp, _m, _n, _error, _tag, (int)type, bHp);
				break;
		}
		// pt is a copy, so this lift moves only the casing spawn point. The casing is made even
		// when the gun found no free bullet, and it is thrown opposite the shooter's right axis.
		pt.y += 0.05f;
		EmptyCartridge cartridge = bulletPool.Pop_EmptyCartridge();
		if (cartridge == null)
		{
			cartridge = bulletPool.Pop_CreateEmptyCartridge();
		}
		cartridge.SetPosition(pt, rt, -obj.transform.right);
	}

	void MachineGun(UnitBase obj, Vector3 rt, Vector3 pt, float b_dis,float b_sp, float _m, float _n, float _error, string _tag,int type,float bHp)
	{
		Bullet bullet = bulletPool.Pop_Bullet1();
		if (bullet == null)
		{
			// With no free bullet the shot is dropped, muzzle flash included.
			return;
		}
		// The bullet and its flash take the shooter's x scale.
		bullet.transform.localScale = Vector2.one * obj.transform.localScale.x;
		FireEffect(pt, rt, bullet.transform.localScale);
		bullet.SetGunSprite(gunSprite[0 + typeGun], gunEffect[typeGun / 2], effectPool.Pop_Effect(), 0, bHp);
		bullet.gameObject.tag = _tag;
		bullet.SetTag(_tag);
		// type arrives as an int, so SetPosition gets its digit, e.g. "0", not the enum name.
		bullet.SetPosition(pt, rt, b_dis, b_sp, _error, type.ToString());
		bullet.SetDamage(obj, _m, _n);
		// Enemy machine-gun bullets get attackAttribute unless the shooter's myNumber is 10.
		if (typeGun == 4 && obj.myNumber != 10)
		{
			bullet.attackAttribute = true;
		}
		bullet.gameObject.SetActive(true);
	}

	void SniperRifle(UnitBase obj, Vector3 rt, Vector3 pt, float b_dis,float b_sp, float _m, float _n, float _error, string _tag, int type, float bHp)
	{
		Bullet bullet = bulletPool.Pop_Bullet2();
		if (bullet == null)
		{
			return;
		}
		bullet.transform.localScale = Vector2.one * obj.transform.localScale.x;
		FireEffect(pt, rt, bullet.transform.localScale);
		bullet.SetGunSprite(gunSprite[1 + typeGun], gunEffect[typeGun / 2], effectPool.Pop_Effect(), 1, bHp);
		bullet.gameObject.tag = _tag;
		bullet.SetTag(_tag);
		bullet.SetPosition(pt, rt, b_dis, b_sp, _error, type.ToString());
		bullet.SetDamage(obj, _m, _n);
		bullet.gameObject.SetActive(true);
	}

	void ShotGun(UnitBase obj, Vector3 rt, Vector3 pt, float b_dis, float b_sp, float _m, float _n, float _error, string _tag, int type, float bHp)
	{
		// Fires five pellets, each with its own flash; if the pool runs out partway, pellets
		// already fired stay active and the rest are skipped.
		for (int i = 0; i < 5; i++)
		{
			Bullet bullet = bulletPool.Pop_Bullet3();
			if (bullet == null)
			{
				return;
			}
			bullet.transform.localScale = Vector2.one * obj.transform.localScale.x;
			FireEffect(pt, rt, bullet.transform.localScale);
			// The shotgun uses the next gunEffect entry: 1 for the player and 3 for enemies.
			bullet.SetGunSprite(gunSprite[2 + typeGun], gunEffect[1 + typeGun / 2], effectPool.Pop_Effect(), 2, bHp);
			bullet.gameObject.tag = _tag;
			bullet.SetTag(_tag);
			// Each pellet's angle is drawn around the aim.
			Vector3 pelletRt = rt;
			// E.g. an aim of 30 with error 10 gives a z angle between 20 and 40.
			pelletRt.z = Random.Range(rt.z - _error, rt.z + _error);
			bullet.SetPosition(pt, pelletRt, b_dis, b_sp, _error, type.ToString());
			bullet.SetDamage(obj, _m, _n);
			bullet.gameObject.SetActive(true);
		}
	}

	void LightMachineGun(UnitBase obj, Vector3 rt, Vector3 pt, float b_dis,float b_sp, float _m, float _n, float _error, string _tag, int type, float bHp)
	{
		Bullet bullet = bulletPool.Pop_Bullet4();
		if (bullet == null)
		{
			return;
		}
		bullet.transform.localScale = Vector2.one * obj.transform.localScale.x;
		FireEffect(pt, rt, bullet.transform.localScale);
		bullet.SetGunSprite(gunSprite[3 + typeGun], gunEffect[typeGun / 2], effectPool.Pop_Effect(), 3, bHp);
		bullet.gameObject.tag = _tag;
		bullet.SetTag(_tag);
		bullet.SetPosition(pt, rt, b_dis, b_sp, _error, type.ToString());
		bullet.SetDamage(obj, _m, _n);
		bullet.gameObject.SetActive(true);
	}

	void FireEffect(Vector3 pt, Vector3 rt,Vector3 sc)
	{
		GameObject fireEffect = effectPool.Pop_FireEffect();
		// No flash is shown when the effect pool has none free.
		if (fireEffect == null)
		{
			return;
		}
		fireEffect.transform.localScale = sc;
		fireEffect.transform.position = pt;
		fireEffect.transform.eulerAngles = rt;
		fireEffect.gameObject.SetActive(true);
	}
}
