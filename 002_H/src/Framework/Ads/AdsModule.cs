/*
 * Picks an ad service that has an ad ready and shows rewarded, interstitial or death interstitial
 * ads through it, logging analytics start and end events for each. The services are created
 * together on their own GameObject, and their order in the list sets priority: the first one that
 * reports ready is used. Each Show call clears the chosen service's OnAdFinish before attaching
 * its own handlers, so handlers from an earlier ad do not fire again. The Show methods return
 * false when no service is ready, and then no callback ever runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using H.Framework.Utils;
using H.Internal;
using H.Common;
using H.Common.Ads;
using H.Common.Analytics;

namespace H.Framework.Ads
{
    public class AdsModule : MonoBehaviour
    {
        private List<IAdsService> adsServices;

        /// <summary>
        /// Rebuilds the services when the list is null or empty; each rebuild creates a new
        /// GameObject with new service components.
        /// </summary>
        private List<IAdsService> AdsServices
        {
            get
            {
                if((adsServices == null) || (adsServices.Count == 0))
                {
                    InitAdsService();
                }

                return adsServices;
            }
        }

        public bool IsReady
        {
            get
            {
                return (GetRewardedAdsService() != null);
            }
        }

        public bool IsReadyInterstitial
        {
            get
            {
                return (GetInterstitialAdsService() != null);
            }
        }

        public bool IsReadyDeathInterstitial
        {
            get
            {
                return (GetDeathInterstitialAdsService() != null);
            }
        }

        /// <summary>
        /// Returns true as soon as any service is playing. It reads the field directly, so it
        /// relies on Awake having built the list.
        /// </summary>
        public bool IsPlayingAds
        {
            get
            {
                foreach (IAdsService service in adsServices)
                {
                    if (service.IsPlayingAd)
                    {
                        return service.IsPlayingAd;
                    }
                }
                return false;
            }
        }

        private void Awake()
        {
            InitAdsService();
        }

        private void InitAdsService()
        {
            GameObject adsServiceGO = new GameObject("AdsService");
            adsServiceGO.AddComponent<DontDestroyOnLoad>();

            adsServices = new List<IAdsService>();
            // The order added sets priority, so the first service is always tried before the
            // second.
            adsServices.Add(adsServiceGO.AddComponent<VungleAdsService>());
            adsServices.Add(adsServiceGO.AddComponent<UnityAdsService>());
        }

        internal bool ShowRewardedVideo(UnityAction<AdsResult, string> resultCallback)
        {
            IAdsService service = GetRewardedAdsService();

            if (service == null)
            {
                return false;
            }

            // Clearing first drops any handlers left from an earlier ad. On finish, the caller's
            // callback then runs, followed by the clearing step and the end log.
            service.OnAdFinish = null;
            service.OnAdFinish += resultCallback;
            // Without this step, the caller's callback would stay attached after this rewarded ad.
            service.OnAdFinish += ClearAdCallbacks;
            service.OnAdFinish += LogRewardedAdEnded;

            // The start event is logged before the ad is shown, with the continue placement and a
            // value of 1.
            LogAdStartedEvent(service.AdsProvider, AnalyticsConst.VALUE_CONTINUE);

            service.ShowRewardedVideo();
            return true;
        }

        private static void LogAdStartedEvent(string adsProvider, string adsPlacement)
        {
            HCommon.Analytics.LogCustomEvent(AnalyticsEventConst.VIDEO_STARTED, AnalyticsConst.VALUE_MONETIZATION, adsPlacement, adsProvider, new Dictionary<string, object> { { AnalyticsConst.PARAM_VALUE, 1 } });
        }

        private void LogRewardedAdEnded(AdsResult adResult, string adsProvider)
        {
            LogAdEnded(adsProvider, AnalyticsConst.VALUE_CONTINUE);
        }

        private static void LogAdEnded(string adsProvider, string adsPlacement)
        {
            HCommon.Analytics.LogCustomEvent(AnalyticsEventConst.VIDEO_ENDED, AnalyticsConst.VALUE_MONETIZATION, adsPlacement, adsProvider, new Dictionary<string, object> { { AnalyticsConst.PARAM_VALUE, 1 } });
        }

        internal bool ShowInterstitialVideo()
        {
            IAdsService service = GetInterstitialAdsService();

            if (service == null)
            {
                return false;
            }

            // Interstitial ads attach no caller callback and no clearing step, so the end log
            // handler stays attached until the next Show call resets it.
            service.OnAdFinish = null;
            service.OnAdFinish += LogInterstitialAdEnded;
            LogAdStartedEvent(service.AdsProvider, AnalyticsConst.VALUE_RESTART);
            service.ShowInterstitialVideo();
            return true;
        }

        private void LogInterstitialAdEnded(AdsResult adsResult, string adsProvider)
        {
            LogAdEnded(adsProvider, AnalyticsConst.VALUE_RESTART);
        }

        internal bool ShowDeathInterstitialVideo()
        {
            IAdsService service = GetDeathInterstitialAdsService();

            if (service == null)
            {
                return false;
            }

            // Follows the interstitial pattern, but logs under the death placement.
            service.OnAdFinish = null;
            service.OnAdFinish += LogDeathAdEnded;
            LogAdStartedEvent(service.AdsProvider, AnalyticsConst.VALUE_DEATH);
            service.ShowDeathInterstitialVideo();
            return true;
        }

        private void LogDeathAdEnded(AdsResult adsResult, string adsProvider)
        {
            LogAdEnded(adsProvider, AnalyticsConst.VALUE_DEATH);
        }

        private IAdsService GetRewardedAdsService()
        {
            // Returns the first service, in list order, that has a rewarded ad ready, or null when
            // none has.
            foreach (IAdsService service in AdsServices)
            {
                if (service.IsReady)
                {
                    return service;
                }
            }

            return null;
        }

        private IAdsService GetInterstitialAdsService()
        {
            foreach (IAdsService service in AdsServices)
            {
                if (service.IsReadyInterstitial)
                {
                    return service;
                }
            }

            return null;
        }

        private IAdsService GetDeathInterstitialAdsService()
        {
            foreach (IAdsService service in AdsServices)
            {
                if(service.IsReadyDeathInterstitial)
                {
                    return service;
                }
            }

            return null;
        }

        private void ClearAdCallbacks(AdsResult adResult, string adsProvider)
        {
            // Clearing is deferred to the end of the frame through a coroutine rather than done
            // inside the finish handler.
            StartCoroutine(ClearCallbacks());
        }

        private IEnumerator ClearCallbacks()
        {
            yield return new WaitForEndOfFrame();

            // Clears OnAdFinish on every service, not only on the one that played.
            foreach (IAdsService service in AdsServices)
            {
                service.OnAdFinish = null;
            }
        }
    }
}
