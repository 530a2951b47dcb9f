// Stand-in for DOTween (DG.Tweening): a small tween runner ticking once a frame with Time.deltaTime (on the engine
// loop's EngineLoop.BeforeUpdate; EngineLoop.Reset drops every tween). Tweens play on creation; ease, Yoyo loops, sequences
// (Append/Join), OnComplete, Kill (complete=false skips OnComplete) and a target's destruction (kills its tweens).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these four eases exist here; DOTween offers many more.
    /// </summary>
    public enum Ease { Linear, InSine, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool playing = true, active = true, started, complete;

        internal float FullDuration { get { return duration * loops; } }

        /// <summary>Moves to <paramref name="time"/> seconds from the start (loops included); completes at the end.</summary>
        internal void Goto(float time)
        {
            elapsed = Math.Min(time, FullDuration);
            if (!started)
            {
                started = true;
                Startup();
            }
            int loop = duration > 0f ? Math.Min((int)(elapsed / duration), loops - 1) : loops - 1;
            float position = duration > 0f ? Math.Min(1f, (elapsed - loop * duration) / duration) : 1f;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - position : position);
            if (elapsed >= FullDuration && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        internal virtual void Startup() { }

        /// <summary>Shows the tween at <paramref name="position"/> (0..1 of one loop).</summary>
        internal abstract void Apply(float position);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutBack: return 1f + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                default: return t * (2f - t);
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> setter;

        /// <summary>The start values are read by <paramref name="startup"/> on the first update, as DOTween does.</summary>
        internal Tweener(object target, float duration, Action startup, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.setter = setter;
            DOTween.Add(this);
        }

        internal override void Startup() { startup?.Invoke(); }

        internal override void Apply(float position) { setter(Evaluate(ease, position)); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        internal float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal void Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(at, t));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal override void Apply(float position)
        {
            float time = Evaluate(ease, position) * duration;
            foreach (var child in children)
            {
                if (time >= child.Key && child.Value.active) child.Value.Goto(time - child.Key);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.BeforeUpdate += Tick;
            EngineLoop.Resetting += tweens.Clear;
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return tweens.Any(t => !t.complete && ReferenceEquals(t.target, targetOrId) && (!alsoCheckIfIsPlaying || t.playing));
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static int Kill(object target, bool complete)
        {
            var killed = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            killed.ForEach(t => t.Kill(complete));
            return killed.Count;
        }

        private static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.playing) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill(false);
                    continue;
                }
                t.Goto(t.elapsed + deltaTime);
                if (t.complete) t.Kill(false);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>
        /// A count of -1 does not loop forever as in DOTween. It makes FullDuration negative, so
        /// Goto clamps to it and the tween completes on its first update.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Insert(s.duration, t); return s; }

        public static Sequence Join(this Sequence s, Tween t) { s.Insert(s.lastStart, t); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        public static bool IsPlaying(this Tween t) { return t.active && t.playing && !t.complete; }

        /// <summary>Stops the tween; with <paramref name="complete"/> it first jumps to its end (OnComplete fires).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete && !t.complete) t.Goto(t.FullDuration);
            t.active = false;
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float applied = 0f;
            return new Tweener(target, duration, null, e =>
            {
                float step = e - applied;
                applied = e;
                target.localRotation = target.localRotation * Quaternion.Euler(byValue * step);
            });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = default(Quaternion);
            return new Tweener(target, duration, () => start = target.rotation, e => target.rotation = Nlerp(start, endValue, e));
        }

        /// <summary>
        /// snapping is ignored here and in DOMoveY; DOTween rounds the values to integers when it
        /// is set.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            return new Tweener(target, duration, () => start = target.localPosition, e => target.localPosition = Lerp(start, endValue, e));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return new Tweener(target, duration, () => start = target.localScale, e => target.localScale = Lerp(start, endValue, e));
        }

        /// <summary>Shakes the scale <paramref name="vibrato"/> times a second around its start, fading out, and ends on the start.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut = true)
        {
            Vector3 start = default(Vector3);
            return new Tweener(target, duration, () => start = target.localScale, e =>
            {
                // randomness is ignored: every axis gets the same sine offset, where DOTween
                // shakes in random directions.
                float k = strength * (float)Math.Sin(e * duration * vibrato * 2 * Math.PI) * (fadeOut ? 1f - e : 1f);
                target.localScale = new Vector3(start.x + k, start.y + k, start.z + k);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.y, e =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, start + (endValue - start) * e, p.z);
            });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        private static Quaternion Nlerp(Quaternion a, Quaternion b, float t)
        {
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1f : 1f;
            var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }
}
