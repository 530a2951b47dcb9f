// Stand-in for the Unity engine API (UnityEngine.Analytics, Unity Analytics): records each custom event and writes it
// to the log; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        /// <summary>Stand-in: every event sent, in order (name and a copy of its data).</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            lock (Events) Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));
            Debug.Log("[UnityAnalytics] " + customEventName + " {" + string.Join(", ", copy.Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
