/*
 * Pairs a sound name with a float delay; the default name is null.
 */
using UnityEngine;
using UnityEngine.UI;

public struct SoundCoolTime
{
    public string soundName;
    public float delay;
}
