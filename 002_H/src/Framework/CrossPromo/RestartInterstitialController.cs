using H.Common;
using UnityEngine;

namespace H.Framework.CrossPromo
{
    /// <summary>
    /// Reads CrossPromoConfig's restart fields and counts gameplays and gameplay time through the
    /// game's events, to tell when a restart interstitial may show. Sits beside CrossPromoService,
    /// and every interstitial that service shows starts the counts over.
    /// </summary>
    public class RestartInterstitialController : MonoBehaviour
    {
        /// <summary>
        /// Gameplays started since the last interstitial
        /// </summary>
        private long gamesCount;

        /// <summary>
        /// Gameplay seconds (scaled, so pauses do not count) since the last interstitial
        /// </summary>
        private float gameplayTime;

        /// <summary>
        /// Interstitials shown so far; the first needs FirstShow games, the second NextShow games,
        /// every later one GamesBetween games
        /// </summary>
        private int shownCount;

        /// <summary>
        /// Realtime of the last interstitial shown
        /// </summary>
        private float lastShownTime;

        private bool inGameplay;

        private bool isQuitting;

        private void Awake()
        {
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGameContinue += OnGameContinue;
            HCommon.Game.OnGameplayLost += OnGameplayStop;
            HCommon.Game.OnGameplayEnd += OnGameplayStop;
            GetComponent<CrossPromoService>().OnInterstitialShown += OnInterstitialShown;
        }

        private void Update()
        {
            if (inGameplay)
            {
                gameplayTime += Time.deltaTime;
            }
        }

        private void OnGameplayStart()
        {
            gamesCount++;
            inGameplay = true;
        }

        /// <summary>
        /// A continued gameplay counts on as the same game
        /// </summary>
        private void OnGameContinue()
        {
            inGameplay = true;
        }

        private void OnGameplayStop()
        {
            inGameplay = false;
        }

        private void OnInterstitialShown()
        {
            shownCount++;
            gamesCount = 0;
            gameplayTime = 0;
            lastShownTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// True when the restart interstitial is enabled, enough games and gameplay time passed
        /// since the last interstitial, and the last one is at least DelayBetween seconds ago.
        /// </summary>
        public bool CanShowRestartVideoAd()
        {
            CrossPromoConfig config = HFramework.Config.GetConfig<CrossPromoConfig>();

            if (config == null || !config.IsRestartInterstitialEnabled)
            {
                return false;
            }

            long gamesNeeded = config.GamesBetweenRestartInterstitial;
            if (shownCount == 0)
            {
                gamesNeeded = config.FirstShowRestartInterstitialGamesCount;
            }
            else if (shownCount == 1)
            {
                gamesNeeded = config.NextShowRestartInterstitialGamesCount;
            }

            if (gamesCount < gamesNeeded || gameplayTime < config.RestartInterstitialMinGameplayTime)
            {
                return false;
            }

            return shownCount == 0 || Time.realtimeSinceStartup - lastShownTime >= config.DelayBetweenRestartInterstitial;
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            if (!isQuitting)
            {
                HCommon.Game.OnGameplayStart -= OnGameplayStart;
                HCommon.Game.OnGameContinue -= OnGameContinue;
                HCommon.Game.OnGameplayLost -= OnGameplayStop;
                HCommon.Game.OnGameplayEnd -= OnGameplayStop;
            }
        }
    }
}
