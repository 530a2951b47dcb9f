// Stand-in for the Unity engine API (UnityEngine.SceneManagement): scenes by name or build index, loads applied at the next frame, sceneLoaded for the host to place objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }

        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<Scene, LoadSceneMode>> pending = new List<KeyValuePair<Scene, LoadSceneMode>>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static Scene active;

        /// <summary>Stand-in: the build settings' scene names (index = build index).</summary>
        public static List<string> BuildSceneNames { get; set; } = new List<string> { "Init", "Ski2D", "Example01", "Example02", "CooldownEffect" };

        /// <summary>Raised when a load is applied; the host places the scene's objects here. Cleared by EngineLoop.Reset.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(BuildSceneNames.IndexOf(sceneName), sceneName, mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, "build index " + sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(BuildSceneNames.IndexOf(sceneName), sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, "build index " + sceneBuildIndex, mode);

        private static AsyncOperation Queue(int index, string what, LoadSceneMode mode)
        {
            if (index < 0 || index >= BuildSceneNames.Count)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = new AsyncOperation { progress = 0.9f };
            pending.Add(new KeyValuePair<Scene, LoadSceneMode>(new Scene(BuildSceneNames[index], index), mode));
            operations.Add(op);
            return op;
        }

        /// <summary>Start of a frame: applies queued loads in order. Single destroys every object not kept by DontDestroyOnLoad
        /// and makes the scene active (Additive leaves the active scene, as Unity does, unless there is none); then sceneLoaded.</summary>
        internal static void ApplyPending()
        {
            while (pending.Count > 0 && operations[0].allowSceneActivation)
            {
                KeyValuePair<Scene, LoadSceneMode> next = pending[0];
                AsyncOperation op = operations[0];
                pending.RemoveAt(0);
                operations.RemoveAt(0);
                if (next.Value == LoadSceneMode.Single)
                {
                    foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToArray()) go.DestroyNow();
                }
                if (next.Value == LoadSceneMode.Single || !active.IsValid()) active = next.Key;
                op.Complete();
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                {
                    try { handler(next.Key, next.Value); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            operations.Clear();
            active = default(Scene);
            sceneLoaded = null;
        }
    }
}
