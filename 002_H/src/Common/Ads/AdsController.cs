using H.Framework;
using UnityEngine.Events;

namespace H.Common.Ads
{
    /// <summary>
    /// Rewarded ads for the common layer, served by the framework's ads module.
    /// </summary>
    public class AdsController
    {
        public bool IsReady()
        {
            return HFramework.Ads.IsReady;
        }

        /// <summary>
        /// Returns false when no service has a rewarded ad ready; the callback then never runs.
        /// </summary>
        public bool ShowRewardedVideo(UnityAction<AdsResult, string> resultCallback)
        {
            return HFramework.Ads.ShowRewardedVideo(resultCallback);
        }
    }
}
