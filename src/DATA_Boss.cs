/*
 * Serializable per-boss stat record, with move speeds and jump powers each wrapped in a class
 * holding a float array.
 */
using UnityEngine;
[System.Serializable]
public class DATA_B // 공격력,mass,gravidity 스케일별로
{
    public float maxHp;
    public float damage;
    public float mass;
    public float gravity;
    public MoveSpeed speed;
    public JumpPower jumpPower;
}

[System.Serializable]
public class MoveSpeed
{
    public float[] speed;
}
[System.Serializable]
public class JumpPower
{
    public float[] jumpPower;
}
