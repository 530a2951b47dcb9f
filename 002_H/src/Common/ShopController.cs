/*
 * Routes shop actions to the framework economy and reads or changes the two wallets kept in save
 * data: hard currency sits in the player wallet and soft currency in the game wallet. Vanity
 * purchases first look the item up in the game wallet's list for its category, so an owned item is
 * not bought twice. Adding and removing currency both go through GetWalletByType, which maps each
 * currency type to its wallet.
 */
using System.Collections.Generic;
using UnityEngine;
using H.Framework;
using H.Framework.Config;
using H.Framework.PlayerSave;

namespace H.Common
{
    public class ShopController : MonoBehaviour, IShopController
    {
        public void BuyItem(HardCurrencyShopItem item)
        {
            HFramework.Economy.BuyHardCurrency(item);
        }

        /// <summary>
        /// Hard reads the player wallet and Soft reads the game wallet; any other type falls
        /// through and returns -1 as a marker.
        /// </summary>
        public long GetCurrency(CurrencyType type)
        {
            switch (type)
            {
                case CurrencyType.Hard:
                    return HCommon.Save.GetPlayerWallet().HardCurrency;
                case CurrencyType.Soft:
                    return HCommon.Save.GetGameWallet().GameCurrency;
            }

            return -1;
        }
        
        /// <summary>
        /// Returns the first vanity shop list whose ItemsCategory equals the category, or the
        /// type's default value when none matches.
        /// </summary>
        public VanityShop GetVanityShop(string category)
        {
            return HFramework.Economy.GetVanityShopLists().Find(x => x.ItemsCategory == category);
        }
        
        public bool TryBuyItem(VanityShopItem item, string category)
        {
            // An item already owned in this category returns true at once without calling the
            // economy, so asking to buy it again costs nothing.
            if (IsItemBought(item, category))
            {
                return true;
            }
            
            return HFramework.Economy.BuyVanityItem(item, category);
        }

        public bool TryBuyItem(SoftCurrencyShopItem item)
        {
            return HFramework.Economy.BuySoftCurrency(item);
        }

        public bool TryAddCurrency(CurrencyType type, long amount)
        {
            return AddCurrency(type, amount);
        }
        
        public bool TryRemoveCurrency(CurrencyType type, long amount)
        {
            return RemoveCurrency(type, amount);
        }
        
        /// <summary>
        /// Checks if item was bought by the player
        /// </summary>
        /// <param name="itemToBuy">The item that is checked if is bought.</param>
        /// <param name="category">The category of the item.</param>
        /// <returns>true if the item is bought otherwise false</returns>
        private bool IsItemBought(VanityShopItem itemToBuy, string category)
        {
            PlayerGameWalletSave gameWallet = HCommon.Save.GetGameWallet();
            List<string> categoryItems = gameWallet.GetVanityItems(category);

            // A null list means the wallet holds nothing for this category yet, so the item counts
            // as not bought.
            if (categoryItems == null)
            {
                return false;
            }
            
            foreach (string id in categoryItems)
            {
                if (id == itemToBuy.ID)
                {
                    return true;
                }
            }

            return false;
        }

        private bool AddCurrency(CurrencyType type, long amount)
        {
            BaseWallet wallet = GetWalletByType(type);
            // No check is made on the amount, so this path reports success every time.
            wallet.AddCurrency(amount);

            return true;
        }
        
        private bool RemoveCurrency(CurrencyType type, long amount)
        {
            BaseWallet wallet = GetWalletByType(type);

            // Removal happens only when the balance covers the amount. For example, with a balance
            // of 50, removing 80 returns false and leaves the wallet unchanged, while removing 50
            // succeeds and leaves 0.
            if (wallet.currencyAmount >= amount)
            {
                wallet.RemoveCurrency(amount);
                return true;
            }

            return false;
        }
        
        private BaseWallet GetWalletByType(CurrencyType type)
        {
            switch (type)
            {
                case CurrencyType.Hard:
                    return HCommon.Save.GetPlayerWallet();
                case CurrencyType.Soft:
                    return HCommon.Save.GetGameWallet();
            }

            // Types other than Hard and Soft get null.
            return null;
        }
    }
}
