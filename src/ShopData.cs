/*
 * Serializable shop entry; unset ints default to zero, soldOut to false.
 */
using UnityEngine;

[System.Serializable]
public struct ShopData
{
    public int nameNumber;
    public int level;
    public int type;

    public bool soldOut;
}
