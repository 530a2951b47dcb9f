/*
 * Cross-promotion ad settings asset: timing and count limits for restart interstitials, and rules
 * for when a death interstitial may follow a lost game. DeathInterstitialController reads the
 * death fields and fetches this config again after each applied remote fetch; CrossPromoService's
 * TryShowInterstitial does nothing when no such config is found.
 */
using H.Framework.Config;
using UnityEngine;

namespace H.Framework.CrossPromo
{
    /// <summary>
    /// Stores Cross Promo config
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "CrossPromoConfig.asset", menuName = "Dorrania/Config/CrossPromo/CrossPromoConfig")]
    public class CrossPromoConfig : AbstractConfig
    {
        [Header("Restart Interstitial fields")]
        [SerializeField]
        private float restartInterstitialMinGameplayTime;

        [SerializeField]
        private long firstShowRestartInterstitialGamesCount;

        [SerializeField]
        private long nextShowRestartInterstitialGamesCount;

        [SerializeField]
        private long gamesBetweenRestartInterstitial;

        [SerializeField]
        private float delayBetweenRestartInterstitial;

        /// <summary>
        /// Read-only, unlike the other fields here, so it can only come from the asset or from
        /// remote data written over it.
        /// </summary>
        [SerializeField]
        private bool isRestartInterstitialEnabled;

        /// <summary>
        /// Used when the game still allows a continue; ShowDeathAdAfterContinue is used when it
        /// does not. Both default to true, so by default the death count alone decides.
        /// </summary>
        [Header("Death Interstitial fields")]
        [SerializeField]
        private bool showDeathAdBeforeContinue = true;

        [SerializeField]
        private bool showDeathAdAfterContinue = true;

        /// <summary>
        /// The deaths counted since the last death ad must exceed this: with 1, the first death
        /// shows nothing and the second may show the ad, after which the count resets to zero; 0
        /// makes every death eligible.
        /// </summary>
        [SerializeField]
        private int deathsCountBetweenDeathAd = 1;

        public float DelayBetweenRestartInterstitial
        {
            get { return delayBetweenRestartInterstitial; }
            set { delayBetweenRestartInterstitial = value; }
        }

        public float RestartInterstitialMinGameplayTime
        {
            get { return restartInterstitialMinGameplayTime; }
            set { restartInterstitialMinGameplayTime = value; }
        }

        public long FirstShowRestartInterstitialGamesCount
        {
            get { return firstShowRestartInterstitialGamesCount; }
            set { firstShowRestartInterstitialGamesCount = value; }
        }

        public long NextShowRestartInterstitialGamesCount
        {
            get { return nextShowRestartInterstitialGamesCount; }
            set { nextShowRestartInterstitialGamesCount = value; }
        }

        public long GamesBetweenRestartInterstitial
        {
            get { return gamesBetweenRestartInterstitial; }
            set { gamesBetweenRestartInterstitial = value; }
        }

        public bool IsRestartInterstitialEnabled
        {
            get { return isRestartInterstitialEnabled; }
        }

        public bool ShowDeathAdBeforeContinue
        {
            get { return showDeathAdBeforeContinue; }
            set { showDeathAdBeforeContinue = value; }
        }

        public bool ShowDeathAdAfterContinue
        {
            get { return showDeathAdAfterContinue; }
            set { showDeathAdAfterContinue = value; }
        }

        public int DeathsCountBetweenDeathAd
        {
            get { return deathsCountBetweenDeathAd; }
            set { deathsCountBetweenDeathAd = value; }
        }
    }
}
