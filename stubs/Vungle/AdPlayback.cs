// Stand-in support for the ad SDK stand-ins (Vungle, Unity Ads): runs an ad's time in real time on the
// frame loop; EngineLoop.Reset drops the ads under way.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stubs
{
    public static class AdPlayback
    {
        private class Timer
        {
            public float left;
            public Action done;
            public Func<bool> hold;
        }

        private static readonly List<Timer> timers = new List<Timer>();

        static AdPlayback()
        {
            EngineLoop.BeforeUpdate += Tick;
            EngineLoop.Resetting += timers.Clear;
        }

        /// <summary>Calls <paramref name="done"/> in a later frame once <paramref name="seconds"/> of real time passed, not
        /// counting frames while <paramref name="hold"/> is true; returns a token for Running.</summary>
        public static object After(float seconds, Action done, Func<bool> hold = null)
        {
            Timer timer = new Timer { left = seconds, done = done, hold = hold };
            timers.Add(timer);
            return timer;
        }

        /// <summary>Whether the wait of that token is still under way.</summary>
        public static bool Running(object token)
        {
            return token is Timer timer && timers.Contains(timer);
        }

        private static void Tick(float deltaTime)
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.hold == null || !timer.hold())
                {
                    timer.left -= Time.unscaledDeltaTime;
                }
                if (timer.left <= 0f && timers.Remove(timer))
                {
                    timer.done();
                }
            }
        }
    }
}
