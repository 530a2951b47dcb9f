// Stand-in for the AppsFlyer Unity SDK (global static class AppsFlyer, v4 API): keeps the settings and
// records every event, writing each call to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Stand-in only: every tracked event, oldest first (values copied; a null dictionary as empty).</summary>
    public static readonly List<(string Name, Dictionary<string, string> Values)> TrackedEvents = new List<(string, Dictionary<string, string>)>();

    /// <summary>Stand-in only: the values the setters and init were given.</summary>
    public static bool IsDebug { get; private set; }

    public static string AppID { get; private set; }

    public static string DevKey { get; private set; }

    public static string CustomerUserID { get; private set; }

    public static void setIsDebug(bool shouldEnable)
    {
        IsDebug = shouldEnable;
        Debug.Log("[AppsFlyer] setIsDebug " + shouldEnable);
    }

    public static void setAppID(string appleAppId)
    {
        AppID = appleAppId;
        Debug.Log("[AppsFlyer] setAppID " + appleAppId);
    }

    public static void init(string devKey)
    {
        DevKey = devKey;
        Debug.Log("[AppsFlyer] init " + devKey);
    }

    public static void setCustomerUserID(string id)
    {
        CustomerUserID = id;
        Debug.Log("[AppsFlyer] setCustomerUserID " + id);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Dictionary<string, string> values = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
        lock (TrackedEvents)
        {
            TrackedEvents.Add((eventName, values));
        }
        Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
