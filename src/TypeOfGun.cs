/*
 * Gun types numbered one to four; zero matches none of them.
 */
using UnityEngine;

public enum TypeOfGun
{
    MACHINEGUN = 1,
    SNIPERRIFLE,
    SHOTGUN,
    LIGHTMACHINEGUN,
}
