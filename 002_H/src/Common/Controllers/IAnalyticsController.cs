using System.Collections.Generic;
using UnityEngine.Events;

namespace H.Common.Controllers
{
    /// <summary>
    /// Custom events of the common layer, handed to whoever listens on OnLogCustomEvent.
    /// </summary>
    public interface IAnalyticsController
    {
        UnityAction<string, Dictionary<string, object>> OnLogCustomEvent { get; set; }

        void LogCustomEvent(string eventName, string st1, string st2, string st3 = null, Dictionary<string, object> extraParams = null);
    }
}
