/*
 * Per-game economy asset: wallet save data, the soft currency icon, a login bonus amount, and two
 * shop catalogues, vanity categories and soft currency packs. A GameConfig reaches it through its
 * EconomyConfig property.
 */
using H.Framework.PlayerSave;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameEconomyConfig.asset", menuName = "Dorrania/Config/GameEconomyConfig")]
    public class GameEconomyConfig : AbstractConfig
    {
        [SerializeField]
        private PlayerGameWalletSave gameWalletSave;

        [SerializeField]
        private Sprite softCurrencyIcon;

        [SerializeField]
        private int facebookLoginCurrencyBonus;

        /// <summary>
        /// Each entry is one vanity category with its own item list; the VanityShop property
        /// returns this same list, so changes made through it edit this config.
        /// </summary>
        [SerializeField]
        private List<VanityShop> vanityShopLists = new List<VanityShop>();

        [SerializeField]
        private List<SoftCurrencyShopItem> softCurrencyShopItems = new List<SoftCurrencyShopItem>();

        public PlayerGameWalletSave GameWalletSave
        {
            get { return gameWalletSave; }
        }

        public List<SoftCurrencyShopItem> SoftCurrencyShopItems
        {
            get { return softCurrencyShopItems; }
        }

        public Sprite SoftCurrencyIcon
        {
            get { return softCurrencyIcon; }
        }

        public List<VanityShop> VanityShop
        {
            get { return vanityShopLists; }
        }

        public int FacebookLoginCurrencyBonus
        {
            get { return facebookLoginCurrencyBonus; }
        }
    }
}
