/*
 * Names the hermit crab's states, with two attacks, A and B.
 */
using UnityEngine;

internal enum HermitCrabState
{
    Idle, Move, Attack_A, Attack_B, RunAway, BeShot, Death
}
