// Stand-in for the Unity engine: audio sources that keep time and record what starts, with no real sound. No part of the game.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> delayed = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                return loop || Time.time < startTime + clip.length / System.Math.Max(System.Math.Abs(pitch), 0.01f);
            }
        }

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
            if (delay <= 0) Host.sounds.Add(clip == null ? "" : clip.name);
            else if (!delayed.Contains(this)) delayed.Add(this);
        }

        public void Stop() { playing = false; delayed.Remove(this); }

        /// <summary>
        /// volumeScale is ignored and nothing is heard: only the clip's name is recorded, whereas
        /// Unity plays the clip once at the source's volume scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) Host.sounds.Add(oneShot.name);
        }

        // Records delayed sounds once their delay has passed.
        internal static void StartDelayed()
        {
            foreach (AudioSource s in delayed.ToArray())
                if (Time.time >= s.startTime)
                {
                    delayed.Remove(s);
                    if (s.playing && !s.destroyed) Host.sounds.Add(s.clip == null ? "" : s.clip.name);
                }
        }
    }
}
