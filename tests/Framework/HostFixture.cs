using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using H.Common;
using H.Framework;
using H.Internal;
using UnityEngine;

namespace Tests.Framework
{
    /// <summary>
    /// Starts the program in-process, as `dotnet run --project host` does, on a fresh engine world and a
    /// fresh data folder, and reads what it leaves behind: the log lines and the HBI outbox events.
    /// </summary>
    public static class TestHost
    {
        /// <summary>Log lines ("[Type] message") since the last Start.</summary>
        public static readonly List<string> Log = new List<string>();

        public static string DataDir { get; private set; }

        /// <summary>Resets the world and the facades, makes a new data folder (unless keepData), places
        /// the scene and steps the frames (the first frame inits the app, the second loads the game scene).</summary>
        public static void Start(string scene = "Init", int frames = 3, bool keepData = false)
        {
            // Quitting first lets the components skip their teardown work, as at a real exit.
            Application.Quit();
            EngineLoop.Reset();
            foreach (Type facade in new[] { typeof(HCommon), typeof(HFramework), typeof(HInternal) })
            {
                foreach (FieldInfo field in facade.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                {
                    field.SetValue(null, null);
                }
            }
            // Stand-in state kept in statics: the activated remote config values.
            typeof(Firebase.RemoteConfig.FirebaseRemoteConfig).GetField("active", BindingFlags.Static | BindingFlags.NonPublic)
                ?.SetValue(null, new Dictionary<string, string>());
            if (!keepData || DataDir == null)
            {
                DataDir = Path.Combine(Path.GetTempPath(), "h-tests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(DataDir);
            }
            // The old world's HBI Analytics logs its shutdown from its finalizer: let that run before the new log starts.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            NativeEnvironment.Set("H_DATA_DIR", DataDir);
            Debug.WriteToConsole = false;
            Log.Clear();
            Application.logMessageReceived -= OnLog;
            Application.logMessageReceived += OnLog;
            Host.Program.Start(scene);
            Frames(frames);
        }

        /// <summary>Quits the running program (OnApplicationQuit saves) and starts it again on the same data.</summary>
        public static void Restart(int frames = 3)
        {
            Start("Init", frames, true);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.Program.Step();
            }
        }

        /// <summary>Steps frames until the condition holds (tasks finish on worker threads); false after ~3 s.</summary>
        public static bool FramesUntil(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                System.Threading.Thread.Sleep(10);
                Frames(1);
            }
            return condition();
        }

        public static void Run(string command)
        {
            Host.Program.RunCommand(command);
        }

        /// <summary>The params of every HBI outbox event of that name, oldest first.</summary>
        public static List<Dictionary<string, JsonElement>> Events(string name)
        {
            string outbox = Stubs.Settings.PathSetting("HBI_OUTBOX", "hbi/outbox.jsonl");
            return !File.Exists(outbox) ? new List<Dictionary<string, JsonElement>>() : File.ReadAllLines(outbox)
                .Select(line => JsonDocument.Parse(line).RootElement.GetProperty("params").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone()))
                .Where(p => p.ContainsKey("name") && p["name"].GetString() == name).ToList();
        }

        private static void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (Log)
            {
                Log.Add("[" + type + "] " + condition);
            }
        }
    }
}
