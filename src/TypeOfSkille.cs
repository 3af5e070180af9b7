/*
 * Thirteen skills: six plain ones, then seven M_ ones from 6 to 12.
 */
using UnityEngine;

public enum TypeOfSkille
{
    BOOM,
    RUSH,
    SHIELD,
    DOUBLEJUMP,
    INVINCIBILITY,
    HEAL,

    M_BOOM,
    M_RUSH,
    M_SHIELD,
    M_DOUBLEJUMP,
    M_INVINCIBILITY,
    M_HEAL,
    M_TELEPORT,
}
