/*
 * Asset listing named background and effect clips for SoundSystem to load.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class SoundData : ScriptableObject
{
    public SoundInfo[] back_Sound;

    public SoundInfo[] effect_Sound;
}
