// Stand-in for the Unity engine API (UnityEngine.Application): platform, identifier, paths from settings, OpenURL recorded, Quit.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug message, on the thread that logged it.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Stand-in settable (tests); LinuxPlayer by default.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.dorrania.h";

        /// <summary>H_PERSISTENT_DATA_PATH, default &lt;DataDir&gt;/persistent (created).</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Stubs.Settings.PathSetting("H_PERSISTENT_DATA_PATH", "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>Stand-in: every URL passed to OpenURL, in order.</summary>
        public static List<string> OpenedURLs { get; } = new List<string>();

        /// <summary>Stand-in: set by Quit(); the host's loop ends on it.</summary>
        public static bool QuitRequested { get; set; }

        public static void OpenURL(string url)
        {
            lock (OpenedURLs) OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit to every object, then destroys them all at the end of the frame (at once outside a frame).</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.awoken && !c.destroyed) Lifecycle.Call(c, "OnApplicationQuit", new object[0]);
                }
            }
            EngineLoop.RequestQuitTeardown();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void Reset()
        {
            QuitRequested = false;
            lock (OpenedURLs) OpenedURLs.Clear();
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
