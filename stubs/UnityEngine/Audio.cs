// Stand-in for Unity's audio (AudioSource, AudioClip, AudioRolloffMode), written from what src/ calls. Nothing is
// heard: a source records what it was asked to play and counts as playing for the clip's length (in real time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;

        // A blank placeholder clip of no length, as Resources.Load gives.
        AudioClip() { }

        // A blank placeholder clip of the given length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            samples = (int)Math.Round(length * frequency);
        }

        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public float spread;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        // What this source was asked to play, in order: the clip of each Play and each PlayOneShot.
        public readonly List<AudioClip> played = new List<AudioClip>();
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, pausedAt, oneShotsEndAt;

        static float Now { get { return Time.unscaledTime; } }

        public AudioClip lastPlayed { get { return played.Count == 0 ? null : played[played.Count - 1]; } }

        public bool isPlaying
        {
            get { return (playing && !paused && (loop || clip == null || Now < startedAt + clip.length)) || Now < oneShotsEndAt; }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = (paused ? pausedAt : Now) - startedAt;
                return loop && clip.length > 0f ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                startedAt = Now - value;
                pausedAt = Now;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip);
            playing = true;
            paused = false;
            startedAt = Now;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            played.Add(clip);
            playedOneShots.Add(clip);
            oneShotsEndAt = Math.Max(oneShotsEndAt, Now + clip.length);
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotsEndAt = 0f;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Now;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Now - pausedAt;
        }
    }
}
