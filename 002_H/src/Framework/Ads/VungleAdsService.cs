/*
 * Plays Vungle rewarded, interstitial and death-interstitial ads and reports the end of each of
 * them through OnAdFinish. Setup has two stages. First, TryInitialize subscribes to the SDK events
 * and requests init once the config exists, which sets isConfigured. Later, the SDK's init event
 * sets isInitialized and starts a delayed load of all three placements, kept in firstLoad. A show
 * plays at once when its placement is ready. Otherwise, rewarded and interstitial shows wait in a
 * coroutine for init and the first load, then try once more. After every finished ad, the three
 * placements are loaded again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
 
namespace H.Framework.Ads
{
    public class VungleAdsService : MonoBehaviour, IAdsService
    {
        private UnityAction<Common.Ads.AdsResult, string> onAdFinish;
        private bool isPlaying = false;
        private bool isConfigured = false;
        private bool isInitialized = false;
        /// <summary>
        /// Handle of the first load coroutine started by the init event; the show coroutines yield
        /// on it so that load requests go out before they check readiness.
        /// </summary>
        private Coroutine firstLoad;

        #region IADSService
        public UnityAction<Common.Ads.AdsResult, string> OnAdFinish
        {
            get
            {
                return onAdFinish;
            }
            set
            {
                onAdFinish = value;
            }
        }
        /// <summary>
        /// Provider name passed with every result sent to OnAdFinish.
        /// </summary>
        public string AdsProvider { get { return "vungle_ads"; } }
        public bool IsPlayingAd { get { return isPlaying; } }
        #endregion

        public bool IsReady
        {
            get
            {
                TryInitialize();
                // Like the other two readiness checks, this starts setup on first use and then
                // asks the SDK whether the platform's placement has an ad loaded.
                return Vungle.isAdvertAvailable(GetConfig().GetRewardedPlacementID());
            }
        }

        public bool IsReadyInterstitial
        {
            get
            {
                TryInitialize();
                return Vungle.isAdvertAvailable(GetConfig().GetInterstitialPlacementID());
            }
        }

        public bool IsReadyDeathInterstitial
        {
            get
            {
                TryInitialize();
                return Vungle.isAdvertAvailable(GetConfig().GetDeathInterstitialPlacementID());
            }
        }

        private void Start()
        {
            TryInitialize();
        }

        #region Initialization
        public void TryInitialize()
        {
            // isConfigured blocks a second init request and a second event subscription while the
            // SDK's init event is still pending.
            if (isConfigured || isInitialized)
            {
                return;
            }
            var config = GetConfig();
            if (config == null)
            {
                return;
            }
            // Handlers are added before init so the init event cannot be missed, and only once,
            // since a double subscription would dispatch each result twice.
            InitializeEventHandlers();
            // The platform's three placement IDs are handed to the SDK at init, in the order
            // GetPlacements builds them.
            Vungle.init(config.GetAppID(), config.GetPlacements());
            isConfigured = true;
        }
        private Config.VungleAdsConfig GetConfig()
        {
            // Returns null when the ads config is missing; TryInitialize then skips setup and
            // tries again on its next call.
            var cfg = HFramework.Config.GetConfig<AdsConfig>();
            if (cfg == null)
            {
                return null;
            }
            return cfg.VungleAdsConfig;
        }
        private void InitializeEventHandlers()
        {
            Vungle.onInitializeEvent += OnInitialize;
            Vungle.onAdFinishedEvent += OnAdFinished;
        }
        #endregion

        #region Auto Once Ad
        private void OnInitialize()
        {
            isInitialized = true;
            firstLoad = StartCoroutine(RefreshNextAdCoroutine());
        } 
        private IEnumerator RefreshNextAdCoroutine()
        {
            yield return new WaitForSeconds(1f);
            var config = GetConfig();
            RefreshAd(config.GetRewardedPlacementID());
            RefreshAd(config.GetInterstitialPlacementID());
            RefreshAd(config.GetDeathInterstitialPlacementID());
        }
        private void RefreshAd(string placementId)
        {
            // Only placements without a loaded ad get a load request, so an ad that is already
            // ready is kept.
            if (!Vungle.isAdvertAvailable(placementId))
            {
                Vungle.loadAd(placementId);
            }
        }
        #endregion
        #region Rewarded Videos
        public void ShowRewardedVideo()
        {
            // IsReady also starts setup, so a first call made before init takes the coroutine
            // path.
            if (IsReady)
            {
                StartRewardedVideo();
            }
            else
            {
                StartCoroutine(TryShowRewardedVideo());
            }
        }
        private IEnumerator TryShowRewardedVideo()
        {
            yield return null;
            // Waits for the SDK's init event, not just the init request, and for the first load
            // after it, before checking readiness.
            while (!isInitialized)
            {
                TryInitialize();
                yield return null;
            }
            // Waits until the first load coroutine has run, so its load requests are out before
            // readiness is checked; if the ad is still not ready, the show is dropped.
            yield return firstLoad;
            if (IsReady)
            {
                StartRewardedVideo();
            }
        }
        private void StartRewardedVideo()
        {
            Vungle.playAd(GetConfig().GetRewardedPlacementID());
            isPlaying = true;
        }
        private void OnAdFinished(string placementId, AdFinishedEventArgs result)
        {
            // This handler runs for any placement, so interstitial endings are reported too. Any
            // view that is not completed counts as Failed, so this service never reports Skipped.
            if (result.IsCompletedView)
            {
                DispatchOnAdFinish(Common.Ads.AdsResult.Finished);
            }
            else
            {
                DispatchOnAdFinish(Common.Ads.AdsResult.Failed);
            }
            isPlaying = false;
            // Every placement is reloaded after each ad, whichever one finished, so that the next
            // show can find its ad ready.
            StartCoroutine(RefreshNextAdCoroutine());
        }
        private void DispatchOnAdFinish(Common.Ads.AdsResult result)
        {
            if (OnAdFinish != null)
            {
                OnAdFinish.Invoke(result, AdsProvider);
            }
        }
        #endregion

        #region Interstitial Videos
        public void ShowInterstitialVideo()
        {
            if (IsReadyInterstitial)
            {
                StartInterstitialVideo();
            }
            else
            {
                StartCoroutine(TryShowInterstitialVideo());
            }
        }
        public void ShowDeathInterstitialVideo()
        {
            // There is no waiting path here: if the death interstitial is not loaded at call time,
            // nothing is shown.
            if (IsReadyDeathInterstitial)
            {
                StartDeathInterstitialVideo();
            }
        }
        private IEnumerator TryShowInterstitialVideo()
        {
            yield return null;
            while (!isInitialized)
            {
                TryInitialize();
                yield return null;
            }
            yield return firstLoad;
            if (IsReadyInterstitial)
            {
                StartInterstitialVideo();
            }
        }
        private void StartInterstitialVideo()
        {
            Vungle.playAd(GetConfig().GetInterstitialPlacementID());
            isPlaying = true;
        }
        private void StartDeathInterstitialVideo()
        {
            Vungle.playAd(GetConfig().GetDeathInterstitialPlacementID());
            isPlaying = true;
        }
        #endregion
        #region App pause/resume
        private void OnApplicationPause(bool pauseStatus)
        {
            // Forwards app pause and resume to the SDK.
            if (pauseStatus)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
        }
        #endregion
    }
}
