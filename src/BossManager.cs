/*
 * Holds fixed lookup tables for bosses as parallel arrays read by index. The multiple* arrays and
 * money have eight entries, while bossTypes and bossColor have twelve, so an index that is valid
 * for one table is not always valid for another.
 */
using UnityEngine;

public class BossManager : Singleton<BossManager>
{
    internal float[] multipleHp = {
        1f,
        2f,
        4f,
        8f,
        15f,
        100f,
        100f,
        100f
    };

    internal float[] multipleDamage = {
        1f,
        1.5f,
        2f,
        2.5f,
        3f,
        0.1f,
        0.1f,
        0.1f
    };

    /// <summary>
    /// Triples at each index through 4 (1, 3, 9, 27, 81), then jumps to 200 and stays there.
    /// </summary>
    internal float[] multipleMass = {
        1f,
        3f,
        9f,
        27f,
        81f,
        200f,
        200f,
        200f
    };

    /// <summary>
    /// Grows by about 3.7 at each index through 4, for example 3.7 × 3.7 ≈ 13.7 and 13.7 × 3.7 ≈
    /// 50.6, then stays at 187.4.
    /// </summary>
    internal float[] multipleJumpPower = {
        1f,
        3.7f,
        13.7f,
        50.6f,
        187.4f,
        187.4f,
        187.4f,
        187.4f
    };

    internal float[] multipleKnockBack = {
        1f,
        1.1f,
        1.3f,
        1.4f,
        1.5f,
        1.5f,
        1.5f,
        1.5f
    };

    internal int[] bossTypes = {
        0,
        0,
        2,
        0,
        1,
        0,
        2,
        2,
        2,
        2,
        0,
        0
    };

    internal int[] money = {
        10,
        30,
        100,
        300,
        1000,
        0,
        0,
        0
    };

    // 빨간색, 노란색, 하얀색, 분홍색, 파란색, 주황색, 갈색, 갈색(주황 진함), 오렌지색, 초록색, 밝은 하늘색, 밝은 노란색
    internal Color[] bossColor =
    {
        new Color(183f / 255f, 152f / 255f, 152f / 255f),
        new Color(248f / 255f, 236f / 255f, 100f / 255f),
        new Color(243f / 255f, 224f / 255f, 204f / 255f),
        new Color(209f / 255f, 140f / 255f, 107f / 255f),
        new Color(136f / 255f, 159f / 255f, 183f / 255f),
        new Color(95f / 255f, 90f / 255f, 79f / 255f),
        new Color(206f / 255f, 170f / 255f, 130f / 255f),
        new Color(206f / 255f, 170f / 255f, 130f / 255f),
        new Color(245f / 255f, 128f / 255f, 76f / 255f),
        new Color(155f / 255f, 224f / 255f, 113f / 255f),
        new Color(255f / 255f, 236f / 255f, 183f / 255f),
        new Color(255f / 255f, 229f / 255f, 104f / 255f)
    };
}
