/*
 * Passes custom events straight to Unity Analytics with the data unchanged; the config is not used
 * and monetize events are ignored.
 */
using System.Collections.Generic;

namespace H.Framework.Analytics
{
    public class UnityAnalyticsService : IAnalyticsService
    {
        public void Initialize(Config.AnalyticsConfig config)
        {
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
        }

        public void LogMonetizeEvent(Dictionary<string, object> eventData, long cents)
        {
        }
    }
}
