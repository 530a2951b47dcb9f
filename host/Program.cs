// The start: does Unity's part as the host. Places the first scene ("Init", or the scene named by the
// first argument), places each scene the engine stand-in loads, runs frames at 1/30 s and reads one
// command a line from standard input until "quit" or the end of input. The log goes to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Scene names in build order.</summary>
        public static readonly string[] BuildScenes = { "Init", "Ski2D", "Example01", "Example02", "CooldownEffect", "Splash" };

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "Init");
            Step();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!RunCommand(line))
                {
                    break;
                }
            }
            // The end of input closes the app as quitting does, so OnApplicationQuit runs.
            Application.Quit();
        }

        /// <summary>Sets the build scenes and loads the first scene; the next frame places it.</summary>
        public static void Start(string sceneName)
        {
            SceneManager.BuildSceneNames = new List<string>(BuildScenes);
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>Runs one command line; false on "quit".</summary>
        public static bool RunCommand(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0])
            {
                case "wait":
                    Run(Number(words, 1, 1f));
                    break;
                case "key":
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), true);
                    Step();
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), false);
                    Step();
                    break;
                case "tap":
                    Vector2 point = new Vector2(Number(words, 1, Screen.width / 2f), Number(words, 2, Screen.height / 2f));
                    Input.SetTouch(true, point);
                    Step();
                    Input.SetTouch(false, point);
                    Step();
                    break;
                case "hold":
                    Vector2 side = new Vector2(words[1] == "left" ? Screen.width / 4f : Screen.width * 3f / 4f, Screen.height / 2f);
                    Input.SetTouch(true, side);
                    Run(Number(words, 2, 1f));
                    Input.SetTouch(false, side);
                    Step();
                    break;
                case "click":
                    // The press is handled inside the next frame, as Unity's event system does.
                    string name = line.Substring(line.IndexOf(words[0]) + 5).Trim();
                    Action<float> press = null;
                    press = delta =>
                    {
                        EngineLoop.BeforeUpdate -= press;
                        if (!EventSystem.Click(GameObject.Find(name)))
                        {
                            Console.WriteLine("[Host] no active object named " + name);
                        }
                    };
                    EngineLoop.BeforeUpdate += press;
                    Step();
                    break;
                case "show":
                    Console.WriteLine("[Screen] time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
                    foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    {
                        Show(root);
                    }
                    break;
                case "focus":
                    EngineLoop.ApplicationFocus(bool.Parse(words[1]));
                    Step();
                    break;
                case "quit":
                    Application.Quit();
                    return false;
                default:
                    Console.WriteLine("[Host] commands: wait <s>, key <KeyCode>, tap [x y], hold left|right <s>, click <name>, show, focus false|true, quit");
                    break;
            }
            return true;
        }

        /// <summary>Steps frames for the given seconds, stopping when the app quits.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !Application.QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Runs one frame as a task on the main-thread scheduler, as Unity's main thread does, so a task
        /// continued inside a frame (e.g. a remote config fetch) runs back on this thread after a frame.
        /// </summary>
        public static void Step()
        {
            MainThread.Pump();
            Task frame = new Task(() => EngineLoop.Step(FrameTime));
            frame.RunSynchronously(MainThread.Scheduler);
            frame.GetAwaiter().GetResult();
        }

        /// <summary>Prints the object's active texts and, when a click can press it, its name; then its active children's.</summary>
        private static void Show(Transform transform)
        {
            GameObject go = transform.gameObject;
            foreach (Text text in go.GetComponents<Text>().Where(t => t.isActiveAndEnabled))
            {
                Console.WriteLine("[Screen] " + go.name + ": " + text.text);
            }
            foreach (TextMesh text in go.GetComponents<TextMesh>())
            {
                Console.WriteLine("[Screen] " + go.name + ": " + text.text);
            }
            if (go.GetComponents<Behaviour>().Any(handler => handler is IEventSystemHandler && handler.isActiveAndEnabled))
            {
                Console.WriteLine("[Screen] button " + go.name);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    Show(transform.GetChild(i));
                }
            }
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Scenes.Place(scene.name);
        }

        private static float Number(string[] words, int index, float fallback)
        {
            return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
        }
    }

    /// <summary>
    /// Queues tasks continued from inside a frame and runs them on the host's thread between frames. An
    /// engine reset starts a new scheduler, so continuations of the old world never run in the new one.
    /// </summary>
    public sealed class MainThread : TaskScheduler
    {
        private readonly List<Task> queued = new List<Task>();
        private int threadId = Environment.CurrentManagedThreadId;

        static MainThread()
        {
            EngineLoop.Resetting += () => Scheduler = new MainThread();
        }

        public static MainThread Scheduler { get; private set; } = new MainThread();

        public static void Pump()
        {
            Scheduler.threadId = Environment.CurrentManagedThreadId;
            Task[] ready;
            lock (Scheduler.queued)
            {
                ready = Scheduler.queued.ToArray();
                Scheduler.queued.Clear();
            }
            foreach (Task task in ready)
            {
                Scheduler.TryExecuteTask(task);
            }
        }

        protected override void QueueTask(Task task)
        {
            lock (queued)
            {
                queued.Add(task);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Environment.CurrentManagedThreadId == threadId && !taskWasPreviouslyQueued && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (queued)
            {
                return queued.ToArray();
            }
        }
    }
}
