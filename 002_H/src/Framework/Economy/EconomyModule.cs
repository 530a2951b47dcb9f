using System.Collections.Generic;
using H.Common;
using H.Common.Analytics;
using H.Framework.Config;
using H.Framework.PlayerSave;
using Store;

namespace H.Framework.Economy
{
    /// <summary>
    /// Sells the current game's vanity items for soft currency, soft currency for the hub's hard
    /// currency, and hard currency through the app store, over the wallets the save system holds.
    /// </summary>
    public class EconomyModule
    {
        /// <summary>
        /// The hard currency item whose store purchase is under way
        /// </summary>
        private HardCurrencyShopItem pendingPurchase;

        /// <summary>
        /// Connects to the app store, which reports every purchase to OnPurchaseFinished.
        /// </summary>
        public void Init()
        {
            AppStore.Initialize(OnPurchaseFinished);
        }

        /// <summary>
        /// The vanity shops of the current game's economy config; empty without one.
        /// </summary>
        public List<VanityShop> GetVanityShopLists()
        {
            GameConfig gameConfig = HFramework.Config.CurrentGameConfig;

            if (gameConfig == null || gameConfig.EconomyConfig == null)
            {
                return new List<VanityShop>();
            }

            return gameConfig.EconomyConfig.VanityShop;
        }

        /// <summary>
        /// Pays the item's price in soft currency and records its id under the category; false
        /// when the soft currency is short.
        /// </summary>
        public bool BuyVanityItem(VanityShopItem item, string category)
        {
            PlayerGameWalletSave wallet = HCommon.Save.GetGameWallet();

            if (wallet.currencyAmount < item.Price)
            {
                return false;
            }

            // The item is recorded first, so the save that RemoveCurrency makes holds both.
            wallet.AddVanityItem(category, item.ID);
            wallet.RemoveCurrency(item.Price);

            if (HCommon.Game.OnCustomizationBought != null)
            {
                HCommon.Game.OnCustomizationBought();
            }

            return true;
        }

        /// <summary>
        /// Pays HubPrice hard currency for HubAmount soft currency; false when the hard currency
        /// is short.
        /// </summary>
        public bool BuySoftCurrency(SoftCurrencyShopItem item)
        {
            PlayerWalletSave playerWallet = HCommon.Save.GetPlayerWallet();

            if (playerWallet.currencyAmount < item.HubPrice)
            {
                return false;
            }

            playerWallet.RemoveCurrency(item.HubPrice);
            HCommon.Save.GetGameWallet().AddCurrency(item.HubAmount);
            return true;
        }

        /// <summary>
        /// Asks the app store for the item; the currency comes when the store reports it paid.
        /// </summary>
        public void BuyHardCurrency(HardCurrencyShopItem item)
        {
            pendingPurchase = item;
            AppStore.Purchase(item.ID);
        }

        /// <summary>
        /// True when some vanity item the player does not own costs no more than the soft
        /// currency held.
        /// </summary>
        public bool CanBuyAnyItem()
        {
            PlayerGameWalletSave wallet = HCommon.Save.GetGameWallet();

            foreach (VanityShop shop in GetVanityShopLists())
            {
                List<string> owned = wallet.GetVanityItems(shop.ItemsCategory);

                foreach (VanityShopItem item in shop.VanityItemsShopList)
                {
                    if (item.Price <= wallet.currencyAmount && (owned == null || !owned.Contains(item.ID)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A paid purchase of the pending item adds its Amount of hard currency and logs a
        /// monetize event with the price in cents.
        /// </summary>
        private void OnPurchaseFinished(string productId, bool paid)
        {
            HardCurrencyShopItem item = pendingPurchase;
            pendingPurchase = null;

            if (!paid || item == null || item.ID != productId)
            {
                return;
            }

            HCommon.Save.GetPlayerWallet().AddCurrency(item.Amount);

            Dictionary<string, object> eventData = new Dictionary<string, object>
            {
                { AnalyticsConst.PARAM_NAME, AnalyticsConst.VALUE_MONETIZATION },
                { AnalyticsConst.PARAM_FIRST, item.ID },
                { AnalyticsConst.PARAM_VALUE, item.Amount }
            };
            HFramework.Analytics.LogMonetizeEvent(eventData, GetCents(item.LocalizedPrice));
        }

        /// <summary>
        /// Cents of a price text, e.g. "$0.99" gives 99, "1,99 €" gives 199 and "$1,299.00" gives
        /// 129900: only a last separator followed by one or two digits marks the cents.
        /// </summary>
        private static long GetCents(string price)
        {
            long number = 0;
            int digitsAfterSeparator = -1;

            foreach (char c in price)
            {
                if (char.IsDigit(c))
                {
                    number = number * 10 + (c - '0');
                    digitsAfterSeparator += digitsAfterSeparator >= 0 ? 1 : 0;
                }
                else if (c == '.' || c == ',')
                {
                    digitsAfterSeparator = 0;
                }
            }

            return digitsAfterSeparator == 1 ? number * 10 : digitsAfterSeparator == 2 ? number : number * 100;
        }
    }
}
