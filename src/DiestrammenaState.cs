/*
 * Names the diestrammena's states: low and high jumps, spasticity, running away and death.
 */
using UnityEngine;

internal enum DiestrammenaState
{
    Idle, LowJump, HighJump, Spasticity, RunAway, BeShot, Death
}
