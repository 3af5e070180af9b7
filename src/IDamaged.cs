/*
 * Lets an object take a damage amount applied at a 2D point.
 */
using UnityEngine;

internal interface IDamaged
{
    void SetDamaged(float _damage, Vector2 pt);
}
