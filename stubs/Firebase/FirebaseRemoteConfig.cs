// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, the legacy static API): a fetch reads the local
// file FIREBASE_REMOTE_CONFIG_FILE (default <DataDir>/remote-config.json), a JSON object of key -> JSON text
// or JSON object; ActivateFetched swaps the fetched values in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum ValueSource
    {
        StaticValue,
        RemoteValue,
        DefaultValue
    }

    public struct ConfigValue
    {
        public ConfigValue(ValueSource source, string stringValue)
        {
            Source = source;
            StringValue = stringValue;
        }

        public ValueSource Source { get; private set; }

        public string StringValue { get; private set; }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly object sync = new object();
        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();

        /// <summary>Reads the file; the returned task is complete, so continuations run as the scheduler queues them.
        /// A missing or malformed file fetches no values.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            string path = Stubs.Settings.PathSetting("FIREBASE_REMOTE_CONFIG_FILE", "remote-config.json");
            try
            {
                if (File.Exists(path))
                {
                    using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                    {
                        foreach (JsonProperty property in document.RootElement.EnumerateObject())
                        {
                            values[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Firebase Remote Config] " + path + " is not a JSON object: " + e.Message);
                values.Clear();
            }
            lock (sync)
            {
                fetched = values;
            }
            return Task.CompletedTask;
        }

        /// <summary>Makes the last fetched values active; true when that changed any value.</summary>
        public static bool ActivateFetched()
        {
            lock (sync)
            {
                if (fetched == null)
                {
                    return false;
                }
                bool changed = fetched.Count != active.Count || fetched.Any(p => !active.TryGetValue(p.Key, out string value) || value != p.Value);
                active = fetched;
                fetched = null;
                return changed;
            }
        }

        public static ConfigValue GetValue(string key, string configNamespace)
        {
            lock (sync)
            {
                string value;
                return active.TryGetValue(key, out value) ? new ConfigValue(ValueSource.RemoteValue, value) : new ConfigValue(ValueSource.StaticValue, "");
            }
        }
    }
}
