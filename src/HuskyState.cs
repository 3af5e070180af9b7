/*
 * Names the husky's states, including shooting and a wait before rushing.
 */
using UnityEngine;

internal enum HuskyState
{
    Idle, Move, Shoot, WaitRush, RunAway, Rush, BeShot, Death
}
