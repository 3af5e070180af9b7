/*
 * Pairs an audio clip with the name used to look it up.
 */
using UnityEngine;

[System.Serializable]
public class SoundInfo
{
    public AudioClip soundFile;
    public string soundName;
}
