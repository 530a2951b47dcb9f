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
        /// Android values are returned on every platform; the iOS fields are not read here.
        /// </summary>
        public string GetAppID()
        {
            return androidAppID;
        }
        /// <summary>
        /// Order is rewarded, interstitial, death interstitial; all three are registered at SDK
        /// init.
        /// </summary>
        public string[] GetPlacements()
        {
            return new [] { GetRewardedPlacementID(), GetInterstitialPlacementID(), GetDeathInterstitialPlacementID() };
        }
        public string GetRewardedPlacementID()
        {
            return androidRewardedPlacementID;
        }
        public string GetInterstitialPlacementID()
        {
            return androidInterstitialPlacementID;
        }
        public string GetDeathInterstitialPlacementID()
        {
            return androidDeathInterstitialPlacementID;
        }
    }
}
