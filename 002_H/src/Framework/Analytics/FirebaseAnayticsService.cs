/*
 * Logs events to Firebase Analytics, sending every non-null value as a string parameter; nothing
 * is read from the config.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;

namespace H.Framework.Analytics
{
    public class FirebaseAnayticsService : IAnalyticsService
    {
        public void Initialize(Config.AnalyticsConfig config)
        {
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            Parameter[] parametersArray = GetAsParametersArray(eventData);
            FirebaseAnalytics.LogEvent(eventName, parametersArray);
        }

        public void LogMonetizeEvent(Dictionary<string, object> eventData, long cents)
        {
            var clonedDict = eventData.ToDictionary(d => d.Key, d => d.Value);
            // Works on a copy so the caller's dictionary stays unchanged, and the indexer
            // overwrites an existing price key instead of throwing.
            clonedDict["price"] = cents;
            Parameter[] parametersArray = GetAsParametersArray(clonedDict);

            FirebaseAnalytics.LogEvent("monetization", parametersArray);
        }

        private static Parameter[] GetAsParametersArray(Dictionary<string, object> eventData)
        {
            List<Parameter> list = new List<Parameter>();
            foreach (var item in eventData)
            {
                // Null values are left out rather than sent, and empty input gives an empty array.
                if (item.Value != null)
                {
                    list.Add(new Parameter(item.Key, item.Value.ToString()));
                }
            }
            return list.ToArray();
        }
    }
}
