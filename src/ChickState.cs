/*
 * Names the chick's states, including a wait state before its fast move.
 */
using UnityEngine;

internal enum ChickState
{
    Idle, Move, WaitFastMove, Peak, RunAway, ThrowStone, FastMove, BeShot, Death
}
