/*
 * Sorts bosses into ground, air or mixed kinds, numbered zero to two.
 */
using UnityEngine;

public enum BossType
{
    Ground, Air, Mix
}
