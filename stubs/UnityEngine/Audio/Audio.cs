// Stand-in for the Unity engine API (UnityEngine.AudioClip, AudioSource and UnityEngine.Audio AudioMixer, AudioMixerGroup,
// AudioMixerSnapshot): they hold their values only, no sound. A source counts as playing for its clip's length in
// unscaled game time (or until Stop when looping); a snapshot's TransitionTo records it as its mixer's current one.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        private AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private float audioVolume = 1f, playingUntil;
        private bool playing;

        public AudioClip clip { get; set; }
        public float volume { get { return audioVolume; } set { audioVolume = Mathf.Clamp01(value); } }
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < playingUntil); } }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            playingUntil = Time.unscaledTime + clip.length;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            float end = Time.unscaledTime + clip.length;
            playingUntil = isPlaying ? Mathf.Max(playingUntil, end) : end;
            playing = true;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        /// <summary>Stand-in: a mixer asset named <paramref name="name"/>.</summary>
        public AudioMixer(string name) { this.name = name; }

        /// <summary>Stand-in: the snapshot last transitioned to (null before any).</summary>
        public AudioMixerSnapshot CurrentSnapshot { get; internal set; }

        /// <summary>The snapshot of that name (the stand-in mixer has every name asked for).</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s)) snapshots[name] = s = new AudioMixerSnapshot(this, name);
            return s;
        }

        /// <summary>The group at that path (the stand-in mixer has every path asked for).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out AudioMixerGroup g)) groups[subPath] = g = new AudioMixerGroup(this, subPath);
            return new[] { g };
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; private set; }

        internal AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; private set; }

        internal AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }

        public void TransitionTo(float timeToReach) { audioMixer.CurrentSnapshot = this; }
    }
}
