using H.Common.Ads;
using UnityEngine.Events;

namespace H.Framework.Ads
{
    /// <summary>
    /// An ad network that AdsModule asks, in list order, for a ready ad.
    /// </summary>
    public interface IAdsService
    {
        /// <summary>
        /// Called with the result and the provider name when an ad ends.
        /// </summary>
        UnityAction<AdsResult, string> OnAdFinish { get; set; }

        string AdsProvider { get; }

        bool IsPlayingAd { get; }

        bool IsReady { get; }

        bool IsReadyInterstitial { get; }

        bool IsReadyDeathInterstitial { get; }

        void ShowRewardedVideo();

        void ShowInterstitialVideo();

        void ShowDeathInterstitialVideo();
    }
}
