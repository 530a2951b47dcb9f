/*
 * Ad settings asset, fetched through the framework config by both ad services. UnityAdsService
 * reads AdsGameId and treats an empty value as no ads, while VungleAdsService reads the nested
 * Vungle config for its app and placement IDs.
 */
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
                // The iOS ID is returned on iOS, and the Android ID on every other platform.
                return Application.platform == RuntimePlatform.IPhonePlayer ? iOSAdsId : androidAdsId;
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
