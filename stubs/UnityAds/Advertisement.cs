// Stand-in for Unity Ads (UnityEngine.Advertisements, the legacy static API): a plain ad service
// that initializes, has an ad ready, shows it for a few seconds and reports a ShowResult.
// Stand-in-only settings (back to their defaults on EngineLoop.Reset): AdsAvailable, AdSeconds, Result.
using System;
using Stubs;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>Stand-in only: whether an ad is ready once initialized.</summary>
        public static bool AdsAvailable = true;

        /// <summary>Stand-in only: real seconds an ad shows.</summary>
        public static float AdSeconds = 3f;

        /// <summary>Stand-in only: the result a shown ad reports.</summary>
        public static ShowResult Result = ShowResult.Finished;

        private static object showing;

        static Advertisement()
        {
            EngineLoop.Resetting += () =>
            {
                AdsAvailable = true;
                AdSeconds = 3f;
                Result = ShowResult.Finished;
                isInitialized = false;
                showing = null;
            };
        }

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static bool isShowing
        {
            get { return AdPlayback.Running(showing); }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized && AdsAvailable && !isShowing;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!IsReady())
            {
                showOptions?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            Debug.Log("[UnityAds] showing ad " + placementId);
            showing = AdPlayback.After(AdSeconds, () => showOptions?.resultCallback?.Invoke(Result));
        }
    }
}
