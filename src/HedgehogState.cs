/*
 * Names the hedgehog's states, including two attacks and a stand state.
 */
using UnityEngine;

internal enum HedgehogState
{
    Idle, Move, Attack, Stand, RunAway, Attack2, BeShot, Death
}
