using System;
using System.Collections.Generic;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// A game's wallet: its soft currency, the vanity items bought per category, and the
    /// currency gained since the gameplay started. GameEconomyConfig holds the starting wallet.
    /// </summary>
    [Serializable]
    public class PlayerGameWalletSave : BaseWallet
    {
        /// <summary>
        /// Item ids bought in one category
        /// </summary>
        [Serializable]
        public class VanityItems
        {
            public string category;
            public List<string> itemIds = new List<string>();
        }

        public List<VanityItems> vanityItems = new List<VanityItems>();

        /// <summary>
        /// Currency added since the gameplay started
        /// </summary>
        private long gameplayCurrency;

        public long GameCurrency
        {
            get { return currencyAmount; }
        }

        public override void AddCurrency(long amount)
        {
            gameplayCurrency += amount;
            base.AddCurrency(amount);
        }

        /// <summary>
        /// The ids bought in the category; null for a category never bought in.
        /// </summary>
        public List<string> GetVanityItems(string category)
        {
            VanityItems items = vanityItems.Find(x => x.category == category);
            return items == null ? null : items.itemIds;
        }

        /// <summary>
        /// Records a bought item; the caller saves.
        /// </summary>
        public void AddVanityItem(string category, string id)
        {
            VanityItems items = vanityItems.Find(x => x.category == category);

            if (items == null)
            {
                items = new VanityItems { category = category };
                vanityItems.Add(items);
            }

            items.itemIds.Add(id);
        }

        public void ResetCurrencyOnGameplayStart()
        {
            gameplayCurrency = 0;
        }
    }
}
