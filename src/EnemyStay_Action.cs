/*
 * Declares an empty action holder with no states or members.
 */
using UnityEngine;

public class EnemyStay_Action
{
}
