using System;
using UnityEngine;

namespace H.Framework.Config
{
    [Serializable]
    public class SoftCurrencyShopItem
    {
        /// <summary>
        /// Edited inside GameEconomyConfig; each item has a store price plus a separate price in
        /// the hub's hard currency.
        /// </summary>
        [SerializeField]
        private Sprite icon;

        [SerializeField]
        private string name = "[Display name]"; //display name

        [Space]
        [SerializeField]
        private string id = @"com.hb.[gameName].currency.[#]"; //Soft Curency item id

        [SerializeField]
        private string localizedPrice = "$0.99"; // Link to programmatically set price

        [SerializeField]
        private int amount = -1; // amount of veritual currency

        [Space]
        [SerializeField]
        private int hubPrice = -1; // amount of hard currency required if using hub's wallet

        [SerializeField]
        private int hubAmount = -1; // amount of soft currency returned if using hub's wallet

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

        public string LocalizedPrice
        {
            get { return localizedPrice; }
            set { localizedPrice = value; }
        }

        public int Amount
        {
            get { return amount; }
        }

        public int HubPrice
        {
            get { return hubPrice; }
        }

        public int HubAmount
        {
            get { return hubAmount; }
        }
    }
}
