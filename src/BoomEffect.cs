/*
 * Explosion damage object that adds only a setter for its own tag.
 */
using UnityEngine;

public class BoomEffect : AttackDamage
{
    public void SetTag(string _tag)
    {
        transform.tag = _tag;
    }
}
