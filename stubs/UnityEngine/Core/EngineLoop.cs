// Stand-in for the Unity engine's player loop (stand-in only, driven by the host): one frame per Step; the app focus messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        private static bool inFrame, quitTeardown;

        /// <summary>Raised each frame after Start and before Update (argument: Time.deltaTime).</summary>
        public static event Action<float> BeforeUpdate;

        /// <summary>Raised by Reset after every object is gone (stand-ins clear their state).</summary>
        public static event Action Resetting;

        /// <summary>One frame: scene load, input, Start, Update, coroutines, LateUpdate, 2D physics, end-of-frame coroutines, Destroy.
        /// Exceptions from messages are logged and the frame goes on.</summary>
        public static void Step(float deltaTime)
        {
            if (inFrame) throw new InvalidOperationException("EngineLoop.Step called inside a frame");
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                SceneManagement.SceneManager.ApplyPending();
                Input.FrameUpdate();
                Component[] all = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
                foreach (Component c in all.Where(c => !c.started && Alive(c)))
                {
                    c.started = true;
                    if (Lifecycle.Call(c, "Start", new object[0]) is IEnumerator e && c is MonoBehaviour mb && Alive(c)) mb.StartCoroutine(e);
                }
                Raise(BeforeUpdate);
                Send(all, "Update");
                Coroutines.Tick(false);
                Send(all, "LateUpdate");
                Physics2D.Simulate(Time.deltaTime);
                Coroutines.Tick(true);
                foreach (KeyValuePair<Object, double> p in pendingDestroy.Where(p => p.Value <= Time.timeAsDouble + 1e-6).ToArray())
                {
                    pendingDestroy.Remove(p);
                    if (!Object.IsNull(p.Key)) p.Key.DestroyNow();
                }
                if (quitTeardown) DestroyAll();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>Steps frames of <paramref name="step"/> seconds for <paramref name="seconds"/>; stops once Application.Quit was called.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / step));
            for (int i = 0; i < frames && !Application.QuitRequested; i++) Step(step);
        }

        /// <summary>The app goes to the background (false) or comes back (true): OnApplicationFocus and OnApplicationPause
        /// to the active and enabled components, in Unity's order (focus lost before the pause, the unpause before focus).</summary>
        public static void ApplicationFocus(bool focus)
        {
            Component[] all = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
            foreach (string message in focus ? new[] { "OnApplicationPause", "OnApplicationFocus" } : new[] { "OnApplicationFocus", "OnApplicationPause" })
            {
                foreach (Component c in all.Where(Alive))
                {
                    Lifecycle.Call(c, message, new object[] { message == "OnApplicationFocus" ? focus : !focus });
                }
            }
        }

        /// <summary>Destroys every object at once; clears scenes (and sceneLoaded handlers), time, input, quit flag (between tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Physics2D.Clear();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            Random.Reseed();
            Resetting?.Invoke();
        }

        private static void Raise(Action<float> handlers)
        {
            foreach (Action<float> d in handlers?.GetInvocationList() ?? new Delegate[0])
            {
                try { d(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        private static bool Alive(Component c) => !c.destroyed && c.enabledState;

        private static void Send(Component[] all, string message)
        {
            foreach (Component c in all)
            {
                if (c.started && Alive(c)) Lifecycle.Call(c, message, new object[0]);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));

        /// <summary>Application.Quit: every object goes at the end of the frame (at once outside a frame).</summary>
        internal static void RequestQuitTeardown()
        {
            if (inFrame) quitTeardown = true;
            else DestroyAll();
        }

        private static void DestroyAll()
        {
            quitTeardown = false;
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToArray()) go.DestroyNow();
            foreach (GameObject go in GameObject.All.ToArray()) go.DestroyNow();
        }
    }
}
