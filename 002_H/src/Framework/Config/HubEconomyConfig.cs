/*
 * Hub-wide economy asset: the hard currency icon, a login bonus amount, and the hard currency shop
 * items. The list is returned by reference, so edits made through HardCurrencyShopItems change
 * this config instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "HubEconomyConfig.asset", menuName = "Dorrania/Config/HubEconomyConfig")]
    public class HubEconomyConfig : AbstractConfig
    {
        [SerializeField]
        private Sprite hardCurrencyIcon;

        [SerializeField]
        private int facebookLoginCurrencyBonus;

        [SerializeField]
        private List<HardCurrencyShopItem> hardCurrencyShopItems = new List<HardCurrencyShopItem>();

        public List<HardCurrencyShopItem> HardCurrencyShopItems
        {
            get { return hardCurrencyShopItems; }
        }

        public Sprite HardCurrencyIcon
        {
            get { return hardCurrencyIcon; }
        }

        public int FacebookLoginCurrencyBonus
        {
            get { return facebookLoginCurrencyBonus; }
        }
    }
}
