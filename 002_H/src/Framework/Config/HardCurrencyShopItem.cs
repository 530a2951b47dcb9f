/*
 * Serializable entry in the hub's hard currency shop, read through
 * HubEconomyConfig.HardCurrencyShopItems: display name, icon, store item id, shown price and
 * currency amount granted.
 */
using System;
using UnityEngine;

namespace H.Framework.Config
{
    [Serializable]
    public class HardCurrencyShopItem
    {
        [SerializeField]
        private Sprite icon;

        [SerializeField]
        private string name = "[Display name]"; //display name

        [Space]
        [SerializeField]
        private string id = "com.hb.gamehub.currency.[#]"; //Hard Curency item id

        [SerializeField]
        private string localizedPrice = "$0.99"; // Link to programmatically set price

        [SerializeField]
        private int amount = -1; // amount of veritual currency

        public string Name
        {
            get { return name; }
        }

        public Sprite Icon
        {
            get { return icon; }
        }

        public string ID
        {
            get { return id; }
        }

        /// <summary>
        /// The only settable member, so a price set at runtime can replace the serialized default
        /// text.
        /// </summary>
        public string LocalizedPrice
        {
            get { return localizedPrice; }
            set { localizedPrice = value; }
        }

        public int Amount
        {
            get { return amount; }
        }
    }
}
