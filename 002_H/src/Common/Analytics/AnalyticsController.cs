using System.Collections.Generic;
using H.Common.Controllers;
using UnityEngine.Events;

namespace H.Common.Analytics
{
    /// <summary>
    /// Builds custom events from up to three "st" values and passes them on through
    /// OnLogCustomEvent, which the analytics controller of the scene turns into framework events.
    /// </summary>
    public class AnalyticsController : IAnalyticsController
    {
        public UnityAction<string, Dictionary<string, object>> OnLogCustomEvent { get; set; }

        /// <summary>
        /// st3 is left out of the event when null. The extra parameters dictionary is filled in
        /// place, so it must not hold st1, st2 or st3 already.
        /// </summary>
        public void LogCustomEvent(string eventName, string st1, string st2, string st3 = null, Dictionary<string, object> extraParams = null)
        {
            Dictionary<string, object> eventParams = extraParams != null ? extraParams : new Dictionary<string, object>();
            eventParams.Add(AnalyticsConst.PARAM_FIRST, st1);
            eventParams.Add(AnalyticsConst.PARAM_SECOND, st2);

            if (st3 != null)
            {
                eventParams.Add(AnalyticsConst.PARAM_THIRD, st3);
            }

            if (OnLogCustomEvent != null)
            {
                OnLogCustomEvent(eventName, eventParams);
            }
        }
    }
}
