/*
 * Names five weapons, each sharing its name with a member of BossName.
 */
using UnityEngine;

internal enum BossWeapon
{
    Mole, Hedgehog, Husky, Mantis, HermitCrab
}
