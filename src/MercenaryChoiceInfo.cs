using UnityEngine;

[System.Serializable]
public struct MercenaryChoiceInfo // 구조체 멤버변수 초기화 불가
{
    /// <summary>
    /// No initializers are allowed here, so every field starts at 0 or false.
    /// </summary>
    public int type;
    public int num;
    public bool life;
    public bool die;
}
