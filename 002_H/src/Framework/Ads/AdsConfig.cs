using UnityEngine;
 
namespace H.Framework.Ads
{
    [CreateAssetMenu(fileName = "AdsConfig.asset", menuName = "Dorrania/Config/AdsConfig")]
    public class AdsConfig : Config.AbstractConfig
    {
        [SerializeField] private string androidAdsId;
        [SerializeField] private string iOSAdsId;
        [SerializeField] private Config.VungleAdsConfig vungleAdsConfig;

        public string AdsGameId
        {
            get
            {
                // The Android ID is returned on every platform; the iOS field is stored but never
                // read here.
                return androidAdsId;
            }
        }

        public Config.VungleAdsConfig VungleAdsConfig
        {
            get
            {
                return vungleAdsConfig;
            }
        }
    }
}
