/*
 * Gives layer numbers by name: Ground is 8, counting up to Attack at 21.
 */
using UnityEngine;

internal enum LayerNumber
{
    Ground = 8,
    Player = 9,
    Enemy,
    Head,
    Hand,
    Foot,
    OBJ,
    Shield,
    Boss,
    BossAttack,
    BossFoot,
    Skilles,
    Building,
    Attack
}
