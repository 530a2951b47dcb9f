// Stand-in for the Unity engine API (UnityEngine.Animator, ParticleSystem): they record what was asked of them
// (state played and its normalized time, triggers, speed; particles emitted); nothing is animated or drawn. An
// animator given a clip's end event for a trigger sends that event to its object when the clip has run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Stand-in: the state last played: its name when played by name, and the normalized time given.</summary>
        public string PlayedStateName { get; private set; }
        public float PlayedNormalizedTime { get; private set; }

        /// <summary>Stand-in: every trigger set, in order.</summary>
        public readonly List<string> Triggers = new List<string>();

        /// <summary>Stand-in: the clip a trigger plays, as the controller holds it: trigger -> (clip seconds, end event).</summary>
        public readonly Dictionary<string, KeyValuePair<float, string>> ClipEndEvents = new Dictionary<string, KeyValuePair<float, string>>();

        private float clipLeft;
        private string clipEndEvent;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, 0f);
            PlayedStateName = stateName;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            PlayedStateName = null;
            PlayedNormalizedTime = normalizedTime;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (ClipEndEvents.TryGetValue(name, out KeyValuePair<float, string> clip))
            {
                clipLeft = clip.Key;
                clipEndEvent = clip.Value;
            }
        }

        /// <summary>Runs the triggered clip's time; at its end sends its event to the object, as an animation event does.</summary>
        private void Update()
        {
            if (clipEndEvent != null && (clipLeft -= Time.deltaTime * speed) <= 0f)
            {
                string message = clipEndEvent;
                clipEndEvent = null;
                SendMessage(message);
            }
        }
    }

    public class ParticleSystem : Component
    {
        private float startSpeedValue = 5f;

        /// <summary>Stand-in: the number of particles emitted so far.</summary>
        public int EmittedCount { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public void Emit(int count) { EmittedCount += count; }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve startSpeed
            {
                get { return system.startSpeedValue; }
                set { system.startSpeedValue = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
