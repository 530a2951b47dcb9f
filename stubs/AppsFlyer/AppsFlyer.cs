// Stand-in for the AppsFlyer Unity SDK (global static class AppsFlyer, v4 API): writes each call to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Nothing reaches the AppsFlyer service here, whereas the SDK reports these calls to it.
/// </summary>
public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Debug.Log("[AppsFlyer] setIsDebug " + shouldEnable);
    }

    public static void setAppID(string appleAppId)
    {
        Debug.Log("[AppsFlyer] setAppID " + appleAppId);
    }

    public static void init(string devKey)
    {
        Debug.Log("[AppsFlyer] init " + devKey);
    }

    public static void setCustomerUserID(string id)
    {
        Debug.Log("[AppsFlyer] setCustomerUserID " + id);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Dictionary<string, string> values = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
        Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
