using H.Common;
using H.Framework.Config;
using UnityEngine;

namespace H.Framework.CrossPromo
{
    /// <summary>
    /// Plain class, not a MonoBehaviour; its event subscriptions are never removed.
    /// </summary>
    public class DeathInterstitialController
    {
        /// <summary>
        /// Counts number of deaths from last ad
        /// </summary>
        private int deathsFromLastAd;

        /// <summary>
        /// Death Interstitial config
        /// </summary>
        private CrossPromoConfig config;

        public DeathInterstitialController()
        {
            HCommon.Game.OnGameplayLost += OnGameplayLost;
            HCommon.Config.OnConfigFetched += OnConfigFetched;
        }

        private CrossPromoConfig Config
        {
            get
            {
                // Lazy load, so the controller works even when no fetch has completed yet.
                if (config == null)
                {
                    GetNewConfig();
                }

                return config;
            }
        }

        private void GetNewConfig()
        {
            // Holds a copy, so it is replaced after every applied fetch to pick up new values.
            config = HFramework.Config.GetConfig<CrossPromoConfig>();
        }

        /// <summary>
        /// Listens on remote config fetched
        /// </summary>
        /// <param name="applied"></param>
        private void OnConfigFetched(bool applied)
        {
            if (applied)
            {
                GetNewConfig();
            }
        }

        /// <summary>
        /// Counts death and shows Death Interstitial when allowed
        /// </summary>
        private void OnGameplayLost()
        {
            deathsFromLastAd++;

            if (CanShowDeathInterstitial())
            {
                HFramework.Ads.ShowDeathInterstitialVideo();
                // Reset right after the request, whether or not an ad actually displayed.
                deathsFromLastAd = 0;
            }
        }

        /// <summary>
        /// Checks if Death Interstitial should be shown
        /// </summary>
        /// <returns></returns>
        private bool CanShowDeathInterstitial()
        {
            // Strict comparison: the count must exceed the setting, so 0 allows an ad on every
            // death.
            if (deathsFromLastAd <= Config.DeathsCountBetweenDeathAd)
            {
                return false;
            }

            // Before and after a continue are judged by separate flags; both false means no death
            // ad.
            if (HCommon.Game.CanContinue())
            {
                if (Config.ShowDeathAdBeforeContinue)
                {
                    return true;
                }
            }
            else if (Config.ShowDeathAdAfterContinue)
            {
                return true;
            }

            return false;
        }
    }
}
