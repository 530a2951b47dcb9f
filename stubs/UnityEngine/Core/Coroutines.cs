// Stand-in for the Unity engine's coroutine scheduler (UnityEngine): runs MonoBehaviour coroutines from EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static bool inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next wait; nested enumerators (and CustomYieldInstructions) run inline.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    Finish(c);
                    foreach (Coroutine w in running.ToArray())
                    {
                        if (w.waitingFor == c && !w.done && Alive(w)) Advance(w);
                    }
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.owner);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(top is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = y;
                c.waitFrame = Time.frameCount;
                c.waitAtEndOfFrame = inEndOfFrame;
                if (y is WaitForSeconds s) c.resumeAt = Time.timeAsDouble + s.seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            running.Remove(c);
        }

        private static bool Alive(Coroutine c) => !Object.IsNull(c.owner) && !c.owner.destroyRequested && c.owner.gameObject.activeInHierarchy;

        /// <summary>Whether the wait is over: anything but the known instructions waits one frame.</summary>
        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame && (c.waitFrame < Time.frameCount || !c.waitAtEndOfFrame);
            if (endOfFrame || c.waitFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.timeAsDouble + 1e-6 >= c.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            // Other yielded values resume one frame later; Unity resumes a WaitForFixedUpdate
            // after the next physics step, which this stub has no case for.
            return true;
        }

        /// <summary>After Update (endOfFrame false) and at the end of the frame (true, WaitForEndOfFrame only).</summary>
        internal static void Tick(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            try
            {
                foreach (Coroutine c in running.ToArray())
                {
                    if (c.done) continue;
                    if (!Alive(c)) Finish(c);
                    else if (Ready(c, endOfFrame)) Advance(c);
                }
            }
            finally
            {
                inEndOfFrame = false;
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && coroutine != null && c == coroutine) Finish(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner)) Finish(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }
    }
}
