/*
 * Shows Unity Ads rewarded videos and reports how each one ended to a single OnAdFinish callback,
 * together with the provider name. Setup is lazy: Start, the IsReady getter and the show paths all
 * call InitializeModule. It runs the SDK setup at most once, and only when a game ID is configured
 * and the platform supports ads. ShowRewardedVideo either plays at once or, if the SDK reports
 * ready but not yet initialized, polls each frame in a coroutine until it is. isPlaying is raised
 * when a show starts and cleared in the result callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace H.Framework.Ads
{
    public class UnityAdsService : MonoBehaviour, IAdsService
    {
        private UnityAction<Common.Ads.AdsResult, string> onAdFinish;
        private bool isPlaying = false;
        private bool isInitialized = false;

        #region Public properties
        /// <summary>
        /// Interstitial calls are accepted but do nothing here, and both readiness flags always
        /// return false, so callers that check them never show an interstitial through this
        /// service.
        /// </summary>
        public bool IsReadyInterstitial { get { return false; } }
        public bool IsReadyDeathInterstitial { get { return false; } }
        public string AdsProvider { get { return Common.Analytics.AnalyticsConst.VALUE_UNITYADS; } }
        public bool IsPlayingAd { get { return isPlaying; } }
        public void ShowInterstitialVideo() { }
        public void ShowDeathInterstitialVideo() { }
        #endregion
        #region IADSService
        public bool IsReady
        {
            get
            {
                // Reading readiness also starts setup, so a caller polling IsReady starts the SDK
                // even if Start has not run yet.
                InitializeModule();
                return Advertisement.IsReady();
            }
        }
        #endregion
        #region Private API


        private void Start()
        {
            InitializeModule();
        }


        public void InitializeModule()
        {
            if (isInitialized)
            {
                return;
            }
            string gameId = GetGameId();
            // With no game ID or no platform support, isInitialized stays false and the next call
            // tries setup again.
            if (string.IsNullOrEmpty(gameId) || !Advertisement.isSupported)
            {
                return;
            }
            // The test-mode argument follows the build type, so development builds request test
            // ads.
            Advertisement.Initialize(gameId, Debug.isDebugBuild);
            isInitialized = true;
        }
        private string GetGameId()
        {
            AdsConfig cfg = HFramework.Config.GetConfig<AdsConfig>();
            if (cfg == null || string.IsNullOrEmpty(cfg.AdsGameId))
            {
                return string.Empty;
            }
            return cfg.AdsGameId;
        }
        private IEnumerator TryShowRewardedVideo()
        {
            yield return null;
            // Polls once per frame, retrying setup each time, until the SDK itself reports that it
            // is initialized.
            while (!Advertisement.isInitialized)
            {
                InitializeModule();
                yield return null;
            }
            // Readiness is checked again after the wait, and nothing is shown if another ad
            // started in the meantime.
            if (!Advertisement.isShowing && IsReady)
            {
                StartRewardedVideo();
            }
        }
        private void StartRewardedVideo()
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnAdFinished;
            // isPlaying stays true until OnAdFinished runs with the result.
            isPlaying = true;
            Advertisement.Show("rewardedVideo", options);
        }
        private void RewardedVideoResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Failed:
                    break;
                case ShowResult.Skipped:
                    break;
            }
        }
        #endregion

        public void ShowRewardedVideo()
        {
            if (!Advertisement.isSupported || Advertisement.isShowing)
            {
                return;
            }
            // When not ready, this call only starts setup and shows nothing, so the caller has to
            // call again later.
            if (!IsReady)
            {
                InitializeModule();
            }
            else if (Advertisement.isInitialized)
            {
                StartRewardedVideo();
            }
            else
            {
                // Reached when IsReady is true but the SDK is not yet flagged as initialized.
                StartCoroutine(TryShowRewardedVideo());
            }
        }
        private void OnAdFinished(ShowResult result)
        {
            isPlaying = false;
            // isPlaying is cleared before dispatch, so a listener already sees IsPlayingAd as
            // false. Each ShowResult maps to the AdsResult of the same name.
            switch (result)
            {
                case ShowResult.Failed:
                    DispatchOnAdFinish(Common.Ads.AdsResult.Failed);
                    break;
                case ShowResult.Skipped:
                    DispatchOnAdFinish(Common.Ads.AdsResult.Skipped);
                    break;
                case ShowResult.Finished:
                    DispatchOnAdFinish(Common.Ads.AdsResult.Finished);
                    break;
            }
        }
        private void DispatchOnAdFinish(Common.Ads.AdsResult result)
        {
            // The callback is optional; with none set, the result is dropped.
            if (OnAdFinish != null)
            {
                OnAdFinish.Invoke(result, AdsProvider);
            }
        }

        #region IADSService
        /// <summary>
        /// A single listener slot: assigning a value replaces any earlier listener.
        /// </summary>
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
        #endregion
    }
}
