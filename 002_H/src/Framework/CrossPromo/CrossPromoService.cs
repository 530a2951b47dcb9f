using System.Collections;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.CrossPromo
{
    /// <summary>
    /// Provides access to Cross Promotion features
    /// </summary>
    public class CrossPromoService : MonoBehaviour
    {
        /// <summary>
        /// Called when interstitial is shown
        /// </summary>
        UnityAction onInterstitialShown;

        /// <summary>
        /// Restart Interstitial controller
        /// </summary>
        private RestartInterstitialController restartAdController;

        /// <summary>
        /// Death Interstitial controller
        /// </summary>
        private DeathInterstitialController deathInterstitialController;

        /// <summary>
        /// Is player in gameplay
        /// </summary>
        private bool inGameplay;

        /// <summary>
        /// Is the game quitting
        /// </summary>
        private bool isQuitting;

        /// <summary>
        /// Accesors for listeners called when an interstital is showed
        /// </summary>
        public UnityAction OnInterstitialShown
        {
            get { return onInterstitialShown; }
            set { onInterstitialShown = value; }
        }

        /// <summary>
        /// Reference to controller, setup it if is empty
        /// </summary>
        private RestartInterstitialController RestartAdController
        {
            get
            {
                InitController();
                return restartAdController;
            }
        }

        /// <summary>
        /// Setups interstitial controllers
        /// </summary>
        private void InitController()
        {
            //needs to be instantiated in the MonoBehaviour thread
            if (restartAdController == null)
            {
                restartAdController = gameObject.AddComponent<RestartInterstitialController>();
            }

            if (deathInterstitialController == null)
            {
                deathInterstitialController = new DeathInterstitialController();
            }
        }

        /// <summary>
        /// Subscribes on gameplay events to automatically track if player is in gameplay
        /// </summary>
        private void Awake()
        {
            Common.HCommon.Game.OnGameplayStart += OnGameplayStart;
            Common.HCommon.Game.OnGameplayEnd += OnGameplayEnd;
        }

        /// <summary>
        /// Turns on player in gameplay flag
        /// </summary>
        private void OnGameplayStart()
        {
            inGameplay = true;
        }

        /// <summary>
        /// Turns off player in gameplay flag
        /// </summary>
        private void OnGameplayEnd()
        {
            inGameplay = false;
        }

        internal void TryShowInterstitial()
        {
            // Without a CrossPromoConfig no interstitial is attempted at all.
            if (HFramework.Config.GetConfig<CrossPromoConfig>() == null)
                return;

            StartCoroutine(ShowInterstitials());
        }

        /// <summary>
        /// Inits service
        /// </summary>
        internal void Init()
        {
            InitController();
        }

        /// <summary>
        /// Asks restartAdController if restart interstitial can be shown, then tries to show it
        /// </summary>
        internal void TryShowRestartInterstitial()
        {
            if (RestartAdController.CanShowRestartVideoAd())
            {
                bool isRestartInterstitialDisplayed = HFramework.Ads.ShowInterstitialVideo();

                if (isRestartInterstitialDisplayed)
                {
                    // Throws a NullReferenceException when no listener is assigned.
                    onInterstitialShown();
                }
            }
        }

        /// <summary>
        /// Checks if spectaed situations prevents from putting ads up
        /// </summary>
        /// <returns></returns>
        private bool ShouldBlockInterstitials()
        {
             // Blocks during gameplay and also whenever neither a pause nor a result window is
             // open.
             return inGameplay || (HFramework.Windows.GetWindow<Internal.Windows.WindowPause>() == null && HFramework.Windows.GetWindow<Internal.Windows.WindowResult>() == null);
        }

        /// <summary>
        /// Coroutine managing showing interstitial, waits till safe moment to show ad
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowInterstitials()
        {
            // Polls every 5 seconds until a pause or result window is open outside gameplay.
            while (ShouldBlockInterstitials())
                yield return new WaitForSeconds(5f);

            bool adDisplayed = HFramework.Ads.ShowInterstitialVideo();
            if (adDisplayed)
            {
                // Same listener requirement as for the restart interstitial.
                onInterstitialShown();
            }
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            // During quit the game object holding the events may already be destroyed, so
            // unsubscribing is skipped.
            if (!isQuitting)
            {
                Common.HCommon.Game.OnGameplayStart -= OnGameplayStart;
                Common.HCommon.Game.OnGameplayEnd -= OnGameplayEnd;
            }
        }
    }
}
