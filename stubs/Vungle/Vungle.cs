// Stand-in for the Vungle SDK's Unity plugin (global static class Vungle, 5.x API): a plain ad service
// that initializes, loads an ad per placement, plays it for a few seconds and reports the view.
// Stand-in-only settings (back to their defaults on EngineLoop.Reset): AdsAvailable, AdSeconds, CompletedView.
using System;
using System.Collections.Generic;
using Stubs;
using UnityEngine;

public static class Vungle
{
    /// <summary>Stand-in only: whether loadAd finds an ad and loaded ads are available.</summary>
    public static bool AdsAvailable = true;

    /// <summary>Stand-in only: real seconds an ad plays.</summary>
    public static float AdSeconds = 3f;

    /// <summary>Stand-in only: whether a played ad is reported as a completed view.</summary>
    public static bool CompletedView = true;

    private static readonly HashSet<string> loaded = new HashSet<string>();
    private static bool initialized;
    private static bool paused;

    public static event Action onInitializeEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    static Vungle()
    {
        EngineLoop.Resetting += () =>
        {
            AdsAvailable = true;
            AdSeconds = 3f;
            CompletedView = true;
            loaded.Clear();
            initialized = paused = false;
            onInitializeEvent = null;
            onAdFinishedEvent = null;
        };
    }

    /// <summary>Raises onInitializeEvent in the next frame.</summary>
    public static void init(string appId, string[] placements)
    {
        AdPlayback.After(0f, () =>
        {
            initialized = true;
            onInitializeEvent?.Invoke();
        });
    }

    public static void loadAd(string placementId)
    {
        if (initialized && AdsAvailable && !string.IsNullOrEmpty(placementId))
        {
            loaded.Add(placementId);
        }
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return AdsAvailable && placementId != null && loaded.Contains(placementId);
    }

    /// <summary>Plays a loaded ad; after AdSeconds of real time (not counting pauses) raises onAdFinishedEvent.</summary>
    public static void playAd(string placementId)
    {
        if (!isAdvertAvailable(placementId))
        {
            return;
        }
        loaded.Remove(placementId);
        Debug.Log("[Vungle] playing ad " + placementId);
        AdPlayback.After(AdSeconds, () => onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs(CompletedView)), () => paused);
    }

    public static void onPause()
    {
        paused = true;
    }

    public static void onResume()
    {
        paused = false;
    }
}
