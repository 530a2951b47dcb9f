using H.Framework;

namespace H.Common
{
    /// <summary>
    /// Cross promotion for the common layer, served by the framework's cross promo service.
    /// </summary>
    public class CrossPromoController
    {
        /// <summary>
        /// Shows a restart interstitial when the cross promo rules allow one.
        /// </summary>
        public void ShowRestartAdVideo()
        {
            HFramework.CrossPromo.TryShowRestartInterstitial();
        }
    }
}
