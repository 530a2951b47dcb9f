/*
 * Fans analytics calls out to four services in a fixed order: the HBI client, Unity Analytics,
 * Firebase and AppsFlyer. The service list is built lazily the first time it is needed. Init hands
 * the config to every service and has to run before any logging, because the HBI and AppsFlyer
 * services set up their clients there.
 */
using System.Collections.Generic;

namespace H.Framework.Analytics
{
    public class AnalyticsModule : IModule
    {
        private Config.AnalyticsConfig analyticsConfig;
        private List<IAnalyticsService> analyticsServices;

        private List<IAnalyticsService> AnalyticsServices
        {
            get
            {
                InitializeModule();
                return analyticsServices;
            }
        }

        public void InitializeModule()
        {
            if (analyticsServices == null)
            {
                analyticsServices = new List<IAnalyticsService>()
                {
                    new DorraniaAnalyticsService(),
                    new UnityAnalyticsService(),
                    new FirebaseAnayticsService(),
                    new AppsFlyerAnalyticsService(),
                };
            }
        }

        public void Init(Config.AnalyticsConfig cfg)
        {
            analyticsConfig = cfg;
            AnalyticsServices.ForEach(x => x.Initialize(analyticsConfig));
        }

        internal void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            // Adds the event name to the caller's dictionary in place, before fan-out, so every
            // service gets it as a parameter. Dictionary.Add throws if that key is already
            // present, for example when the same dictionary is logged twice.
            UpdateEventData(eventData, eventName);
            AnalyticsServices.ForEach(x => x.LogCustomEvent(eventName, eventData));
        }

        internal void LogMonetizeEvent(Dictionary<string, object> eventData, long cents)
        {
            // Monetize events get no name entry; each service handles the cents in its own way.
            AnalyticsServices.ForEach(x => x.LogMonetizeEvent(eventData, cents));
        }

        private void UpdateEventData(Dictionary<string, object> eventData, object eventName)
        {
            eventData.Add(Common.Analytics.AnalyticsConst.PARAM_NAME, eventName);
        }
    }
}
