// Stand-in for the Unity engine API (UnityEngine.Input): keys, one touch and mouse button 0, fed by the host (SetKey, SetTouch).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
        private static bool touchWanted, touching;
        private static Vector2 touchWantedPos, touchPos;
        private static Touch[] current = new Touch[0];

        /// <summary>Stand-in (host): presses or releases a key; GetKeyDown/GetKeyUp are true during the next frame.</summary>
        public static void SetKey(KeyCode key, bool isDown) { lock (queued) queued.Add(new KeyValuePair<KeyCode, bool>(key, isDown)); }

        /// <summary>Stand-in (host): puts the finger down (or moves it) at a screen position, or lifts it; seen from the next frame.</summary>
        public static void SetTouch(bool isDown, Vector2 screenPosition)
        {
            lock (queued)
            {
                touchWanted = isDown;
                touchWantedPos = screenPosition;
            }
        }

        /// <summary>Start of a frame: applies what the host fed; touch phases Began, Moved/Stationary, Ended.</summary>
        internal static void FrameUpdate()
        {
            down.Clear();
            up.Clear();
            KeyValuePair<KeyCode, bool>[] events;
            bool want;
            Vector2 pos;
            lock (queued)
            {
                events = queued.ToArray();
                queued.Clear();
                want = touchWanted;
                pos = touchWantedPos;
            }
            foreach (KeyValuePair<KeyCode, bool> e in events)
            {
                if (e.Value && held.Add(e.Key)) down.Add(e.Key);
                else if (!e.Value && held.Remove(e.Key)) up.Add(e.Key);
            }
            if (!want && !touching)
            {
                current = new Touch[0];
                return;
            }
            Vector2 delta = touching ? pos - touchPos : Vector2.zero;
            TouchPhase phase = !want ? TouchPhase.Ended : !touching ? TouchPhase.Began : delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            if (want && held.Add(KeyCode.Mouse0)) down.Add(KeyCode.Mouse0);
            if (!want && held.Remove(KeyCode.Mouse0)) up.Add(KeyCode.Mouse0);
            touching = want;
            touchPos = pos;
            current = new[] { new Touch { position = pos, deltaTime = Time.unscaledDeltaTime, phase = phase } };
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            lock (queued)
            {
                queued.Clear();
                touchWanted = false;
            }
            touching = false;
            current = new Touch[0];
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
    }
}
