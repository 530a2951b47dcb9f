using System.Collections.Generic;

namespace H.Framework.Analytics
{
    /// <summary>
    /// One analytics backend that AnalyticsModule forwards every event to.
    /// </summary>
    public interface IAnalyticsService
    {
        void Initialize(Config.AnalyticsConfig config);

        void LogCustomEvent(string eventName, Dictionary<string, object> eventData);

        void LogMonetizeEvent(Dictionary<string, object> eventData, long cents);
    }
}
