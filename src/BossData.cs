/*
 * Stores per-boss base stats loaded from table rows and turns them into a stat block scaled for a
 * given size. SetData(DATA_B[]) fills twelve parallel arrays indexed by boss number. GetBaseData
 * then scales hp, damage and mass by the row for that scale, writes the result into the cached
 * BossCharData for that boss and returns it. Jump power and knockback are scaled separately by the
 * caller, through JumpPower and MutiPleKnockBack.
 */
using UnityEngine;

public class BossCharData
{
    public float maxHp;
    public float hp;
    public float damage;
    public float mass;
    public float gravity;
    public JumpPower jumpPower;
    public MoveSpeed speed;
    public Color myColor;
    public BossCharData() {}
    public BossCharData(BossCharData bossCharData)
    {
        maxHp = bossCharData.maxHp;
        hp = bossCharData.hp;
        damage = bossCharData.damage;
        mass = bossCharData.mass;
        gravity = bossCharData.gravity;
        speed = bossCharData.speed;
        jumpPower = bossCharData.jumpPower;
    }

    public void SetBaseData(float _maxhp,float _damage,float _mass,JumpPower _jumpPower,float _gravity, MoveSpeed _speed, Color _mycolor)
    {
        maxHp = _maxhp;
        // Current hp is always set to the new maximum, so applying base data again heals the boss
        // fully.
        hp = maxHp;
        damage = _damage;
        mass = _mass;
        jumpPower = _jumpPower;
        gravity = _gravity;
        speed = _speed;
        myColor = _mycolor;
    }
}
public class BossData
{
    public float[] maxHp = new float[12];
    public float[] damage = new float[12];
    public float[] mass = new float[12];
    public float[] gravity = new float[12];
    public JumpPower[] jPower = new JumpPower[12];
    public MoveSpeed[] speed = new MoveSpeed[12];
    /// <summary>
    /// Each multiple* row has eight entries indexed by scale - 1, so callers must pass a scale from
    /// 1 to 8.
    /// </summary>
    public float[] multipleHp = { 1f, 2f, 4f, 8f, 15f ,100f,100f,100f};
    public float[] multipleDamage = { 1f, 1.5f, 2f, 2.5f, 3f,0.1f,0.1f,0.1f };
    public float[] multipleMoveSpeed = { 1f, 1.4f, 1.8f, 2.2f, 2.5f,2.5f,2.5f,2.5f };
    public float[] multipleMass = { 1f, 3f, 9f, 27f, 81f,200f,200f,200f };
    public float[] multipleJumpPower = { 1f, 3.7f, 13.7f, 50.6f, 187.4f, 187.4f, 187.4f, 187.4f };
    public float[] multipleKnockBack = { 1f, 1.1f, 1.3f, 1.4f, 1.5f,1.5f,1.5f,1.5f };
    public int[] bossTypes = { 0, 0, 2, 0, 1, 0, 2, 2, 2, 2,0,0 };
    public int[] money = { 10, 30, 100, 300, 1000,0,0,0 };
    public Color[] bossColor =
    {
        new Color(183 / 255f, 152 / 255f, 152 / 255f, 255 / 255f),
        new Color(248 / 255f, 236 / 255f, 100 / 255f, 255 / 255f),
        new Color(243/255f , 224/255f , 204/255f , 255/255f),
        new Color(209/255f , 140/255f , 107/255f , 255/255f),
        new Color(136/255f , 159/255f , 183 / 255f , 255/255f),
        new Color( 95/255f , 90/255f , 79/255f , 255/255f),
        new Color(206/255f , 170/255f , 130/255f , 255/255f),
        new Color(206/255f , 170/255f , 130/255f , 255/255f),
        new Color(245/255f , 128/255f , 76/255f , 255/255f),
        new Color(155/255f , 224/255f , 113/255f , 255/255f),
        new Color(255/255f , 236/255f , 183/255f , 255/255f),
        new Color(255/255f , 229/255f , 104/255f , 255/255f)
    };

    /// <summary>
    /// There is one cached stat block per boss number. GetBaseData overwrites and returns that same
    /// instance, so a caller that keeps it will see later calls for the same boss change it.
    /// </summary>
    BossCharData[] bossCharBaseDatas = new BossCharData[12];
    void SetData(int num,int scale)
    {
        // Example: scale 3 reads index 2, giving hp x4, damage x2 and mass x9. Jump power,
        // gravity, speed and color are copied without scaling.
        bossCharBaseDatas[num].SetBaseData(maxHp[num] * multipleHp[scale - 1],damage[num]*multipleDamage[scale-1],mass[num]*multipleMass[scale-1],jPower[num],gravity[num],speed[num],bossColor[num]);
    }
    public float JumpPower(int scale)
    {
        // Returns only the multiplier (scale 3 gives 13.7), which the caller applies to the boss's
        // own jump power.
        return multipleJumpPower[scale - 1];
    }
    public float MutiPleKnockBack(int scale)
    {
        return multipleKnockBack[scale - 1];
    }
    public BossCharData GetBaseData(BossName bossName,int scale)
    {
        // The BossName value doubles as the array index, so it must lie between 0 and 11.
        SetData((int)bossName, scale);
        return bossCharBaseDatas[(int)bossName];
    }
    public void SetData(DATA_B[] data)
    {
        // Reads exactly the first twelve rows, so data must hold at least that many; extra rows
        // are ignored.
        for(int a=0;a<12;a++)
        {
            maxHp[a] = data[a].maxHp;
            damage[a] = data[a].damage;
            mass[a] = data[a].mass;
            gravity[a] = data[a].gravity;
            jPower[a] = data[a].jumpPower;
            speed[a] = data[a].speed;
        }
    }
}
