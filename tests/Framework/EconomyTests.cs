/*
 * Checks the shop through the ShopController found in the scene: currency balances and their save
 * to Ski2D_wallet.json, vanity item purchases and the customization mark on the pause window, soft
 * currency bought with hard currency, and hard currency granted only for a paid store purchase.
 * Each test starts the program with TestHost.Start; Shop is looked up on every access, so it keeps
 * working after TestHost.Restart.
 */
using System.IO;
using System.Linq;
using H.Common;
using H.Framework;
using H.Framework.Config;
using H.Framework.PlayerSave;
using H.Internal.Windows;
using Store;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class EconomyTests
    {
        private static IShopController Shop
        {
            get { return Object.FindObjectOfType<ShopController>(); }
        }

        private static GameObject CustomizationMark()
        {
            return HFramework.Windows.GetWindow<WindowPause>().GetComponentInChildren<CustomizationAvailableMark>(true).gameObject;
        }

        [Fact]
        public void BalancesAreReadAddedAndSavedButNeverOverdrawn()
        {
            TestHost.Start();
            Assert.Equal(0, Shop.GetCurrency(CurrencyType.Hard));
            Assert.Equal(0, Shop.GetCurrency(CurrencyType.Soft));
            Assert.True(Shop.TryAddCurrency(CurrencyType.Soft, 50));
            Assert.Equal(50, Shop.GetCurrency(CurrencyType.Soft));
            // The wallet file is written as soon as currency is added.
            Assert.Contains("\"currencyAmount\":50", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Ski2D_wallet.json")));
            // Removing more than the balance fails and leaves it at 50, so the next removal gives
            // 50 - 30 = 20.
            Assert.False(Shop.TryRemoveCurrency(CurrencyType.Soft, 80));
            Assert.True(Shop.TryRemoveCurrency(CurrencyType.Soft, 30));
            Assert.Equal(20, Shop.GetCurrency(CurrencyType.Soft));
        }

        [Fact]
        public void VanityItemsArePaidOnceAndTheMarkFollowsTheWallet()
        {
            TestHost.Start();
            Assert.False(CustomizationMark().activeSelf);
            Shop.TryAddCurrency(CurrencyType.Soft, 150);
            // The mark shows the 150 soft currency only after a restart.
            TestHost.Restart();
            Assert.True(CustomizationMark().activeSelf);

            VanityShop scarves = Shop.GetVanityShop("scarf");
            VanityShopItem scarf = scarves.VanityItemsShopList[0];
            Assert.True(Shop.TryBuyItem(scarf, "scarf"));
            Assert.Equal(150 - scarf.Price, Shop.GetCurrency(CurrencyType.Soft));
            Assert.Equal(new[] { scarf.ID }, HCommon.Save.GetGameWallet().GetVanityItems("scarf"));
            Assert.False(CustomizationMark().activeSelf);
            // Buying an owned item again returns true without charging; the second item fails and
            // the balance stays at 150 minus the first price.
            Assert.True(Shop.TryBuyItem(scarf, "scarf"));
            Assert.False(Shop.TryBuyItem(scarves.VanityItemsShopList[1], "scarf"));
            Assert.Equal(150 - scarf.Price, Shop.GetCurrency(CurrencyType.Soft));
        }

        [Fact]
        public void SoftCurrencyIsBoughtWithHardCurrency()
        {
            TestHost.Start();
            SoftCurrencyShopItem coins = HFramework.Config.GetConfig<GameEconomyConfig>().SoftCurrencyShopItems[0];
            // Adding HubPrice + 5 allows one purchase and leaves 5, so the second purchase fails.
            Shop.TryAddCurrency(CurrencyType.Hard, coins.HubPrice + 5);
            Assert.True(Shop.TryBuyItem(coins));
            Assert.False(Shop.TryBuyItem(coins));
            Assert.Equal(5, Shop.GetCurrency(CurrencyType.Hard));
            Assert.Equal(coins.HubAmount, Shop.GetCurrency(CurrencyType.Soft));
        }

        [Fact]
        public void HardCurrencyComesOnlyFromAPaidStorePurchase()
        {
            TestHost.Start();
            HardCurrencyShopItem gems = HFramework.Config.GetConfig<HubEconomyConfig>().HardCurrencyShopItems[0];
            // With the store unpaid, no hard currency arrives and no monetization event is logged.
            Shop.BuyItem(gems);
            Assert.Equal(0, Shop.GetCurrency(CurrencyType.Hard));
            Assert.Empty(TestHost.Events("monetization"));

            AppStore.SetPaid(true);
            Shop.BuyItem(gems);
            Assert.Equal(gems.Amount, Shop.GetCurrency(CurrencyType.Hard));
            Assert.Equal(gems.ID, TestHost.Events("monetization").Single()["st1"].GetString());
            // The Firebase log line carries the price as 99.
            Assert.Contains(TestHost.Log, l => l.StartsWith("[Log] [Firebase Analytics] monetization {") && l.Contains("price=99"));
        }
    }
}
