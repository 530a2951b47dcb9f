// Stand-in for the Unity engine API (UnityEngine yield instructions): Coroutine, WaitForSeconds(Realtime), WaitForEndOfFrame, WaitWhile/Until, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int waitFrame;
        internal bool waitAtEndOfFrame;
        internal double resumeAt;
        internal bool done;

        internal Coroutine() { }
    }

    /// <summary>Scaled time; even 0 waits one frame.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits while keepWaiting (checked when yielded, then once a frame); WWW derives from it.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Unscaled host time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double end = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.realtimeSinceStartupAsDouble + waitTime;
                // Waiting ends once host time is within a microsecond of the end time, unlike
                // Unity, which keeps waiting until realtimeSinceStartup actually reaches it.
                if (Time.realtimeSinceStartupAsDouble + 1e-6 < end) return true;
                end = -1;
                return false;
            }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => predicate();
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => !predicate();
    }

    /// <summary>Scene loads: done (progress 1) when the load is applied at the start of a frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
