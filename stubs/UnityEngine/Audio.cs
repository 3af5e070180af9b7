// Stand-in for Unity's audio (AudioSource, AudioClip, AudioRolloffMode), written from what src/ calls. Nothing is
// heard: a source records what it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        // A blank placeholder clip of no length, as Resources.Load gives.
        AudioClip() { }

        // A blank placeholder clip of the given length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public float spread;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        // What this source was asked to play, in order: the clip of each Play, and of each PlayOneShot.
        public readonly List<AudioClip> played = new List<AudioClip>();
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

        public void Play()
        {
            if (clip != null) played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) playedOneShots.Add(clip);
        }

        // Nothing is heard, so there is nothing to stop.
        public void Stop() { }
    }
}
