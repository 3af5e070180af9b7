/*
 * Names the states of an armadillo, from idle through two attacks to death.
 */
using UnityEngine;

internal enum ArmadilloState
{
    Idle, Move, Attack1, Attack2, RunAway, BeShot, Death
}
