/*
 * Declares the shop calls: currency balances by type, vanity shops looked up by category, and
 * buying hard currency, soft currency or vanity items.
 */
using H.Framework.Config;
using H.Framework.PlayerSave;

namespace H.Common
{
    /// <summary>
    /// Wallet balances and shop purchases.
    /// </summary>
    public interface IShopController
    {
        void BuyItem(HardCurrencyShopItem item);

        long GetCurrency(CurrencyType type);

        VanityShop GetVanityShop(string category);

        bool TryBuyItem(VanityShopItem item, string category);

        bool TryBuyItem(SoftCurrencyShopItem item);

        /// <summary>
        /// The Try methods return a bool rather than a void result.
        /// </summary>
        bool TryAddCurrency(CurrencyType type, long amount);

        bool TryRemoveCurrency(CurrencyType type, long amount);
    }
}
