/*
 * An enemy type that adds nothing beyond its EnemyBase behavior.
 */
using UnityEngine;

public class EnemyStay : EnemyBase
{
}
