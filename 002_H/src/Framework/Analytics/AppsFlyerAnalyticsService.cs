/*
 * Sends events to AppsFlyer as rich events, with every value turned into a string. Initialize sets
 * the debug flag and dev key from the config. It uses the app's bundle identifier as the app ID
 * and the device's unique identifier as the customer user ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace H.Framework.Analytics
{
    public class AppsFlyerAnalyticsService : IAnalyticsService
    {
        public void Initialize(Config.AnalyticsConfig config)
        {
            var afConfig = config.AppsFlyerConfig;
            AppsFlyer.setIsDebug(afConfig.IsDebugMode);
            AppsFlyer.setAppID(UnityEngine.Application.identifier);
            AppsFlyer.init(afConfig.DevKey);
            AppsFlyer.setCustomerUserID(UnityEngine.SystemInfo.deviceUniqueIdentifier);
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            AppsFlyer.trackRichEvent(eventName, GetAsStringDict(eventData));
        }

        public void LogMonetizeEvent(Dictionary<string, object> eventData, long cents)
        {
            // Copies the dictionary so the price key is not added to the caller's data, which the
            // other services also receive. Add throws if the data already holds a price key.
            var clonedDict = eventData.ToDictionary(d => d.Key, d => d.Value);
            clonedDict.Add("price", cents);

            AppsFlyer.trackRichEvent("monetization", GetAsStringDict(clonedDict));
        }
        private Dictionary<string, string> GetAsStringDict(Dictionary<string, object> eventData)
        {
            // Null values stay null and other values use ToString, so 250 cents becomes "250".
            return eventData
                .ToDictionary(a => a.Key, a => a.Value == null ? null : a.Value.ToString());
        }
    }
}
