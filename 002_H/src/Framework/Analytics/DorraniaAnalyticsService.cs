/*
 * Forwards events to the HBI analytics client, which Initialize creates from the project name, SKU
 * and debug flag, and whose user and session IDs it then logs. Initialize has to run first, since
 * both log methods use that client.
 */
using System.Collections.Generic;
using UnityEngine;
using dorrania;

namespace H.Framework.Analytics
{
    public class DorraniaAnalyticsService : IAnalyticsService
    {
        private dorrania.Analytics hbi;

        public void Initialize(Config.AnalyticsConfig config)
        {
            var hbiConfig = config.HbiConfig;
            hbi = new dorrania.Analytics(hbiConfig.ProjectName, hbiConfig.Sku, hbiConfig.IsDebugMode);
            PrintHbiData();
        }


        private void PrintHbiData()
        {
            Debug.Log(string.Format("[HBI] User ID: {0} \n Session ID: {1}", hbi.UserId(), hbi.SessionId()));
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            // Empty data is skipped. The event name itself is not passed on, so the client only
            // sees it as the name entry that the analytics module adds to the data.
            if (eventData.Count > 0)
            {
                hbi.LogEvent(eventData);
            }
        }

        public void LogMonetizeEvent(Dictionary<string, object> eventData, long cents)
        {
            hbi.LogMonetizeEvent(eventData, cents);
        }
    }
}
