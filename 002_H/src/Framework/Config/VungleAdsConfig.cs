/*
 * Vungle app and placement IDs for Android and iOS, where each getter picks the set for the
 * running platform. The Vungle service passes GetAppID and GetPlacements to the SDK at init. It
 * uses the single placement getters to check, load and play each kind of ad.
 */
using UnityEngine;
 
namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "VungleAdsConfig.asset", menuName = "Dorrania/Config/VungleAdsConfig")]
    public class VungleAdsConfig : AbstractConfig
    {
        [SerializeField] private string androidAppID;
        [SerializeField] private string androidRewardedPlacementID;
        [SerializeField] private string androidInterstitialPlacementID;
        [SerializeField] private string androidDeathInterstitialPlacementID;
        [SerializeField] private string iosAppID;
        [SerializeField] private string iOSRewardedPlacementID;
        [SerializeField] private string iOSInterstitialPlacementID;
        [SerializeField] private string iOSDeathInterstitialPlacementID;

        /// <summary>
        /// iOS values are returned on iOS, and Android values on every other platform.
        /// </summary>
        public string GetAppID()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iosAppID : androidAppID;
        }
        public string[] GetPlacements()
        {
            // The order is rewarded, interstitial, then death interstitial. Every entry makes the
            // same platform choice, so on iOS all three are iOS IDs, and on any other platform all
            // three are Android IDs.
            return new [] { GetRewardedPlacementID(), GetInterstitialPlacementID(), GetDeathInterstitialPlacementID() };
        }
        public string GetRewardedPlacementID()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iOSRewardedPlacementID : androidRewardedPlacementID;
        }
        public string GetInterstitialPlacementID()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iOSInterstitialPlacementID : androidInterstitialPlacementID;
        }
        public string GetDeathInterstitialPlacementID()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iOSDeathInterstitialPlacementID : androidDeathInterstitialPlacementID;
        }
    }
}
