using System;
using UnityEngine;

namespace H.Framework.Config
{
    /// <summary>
    /// One purchasable cosmetic inside a VanityShop category.
    /// </summary>
    [Serializable]
    public class VanityShopItem
    {
        [SerializeField]
        private Sprite icon;

        [SerializeField]
        private string id = @"com.hb.[gameName].[itemName].[#]"; // Goods item / vanity id

        /// <summary>
        /// A value of -1 is the unset default.
        /// </summary>
        [SerializeField]
        private int price = -1; // Soft currency price, if user use hub wallet, this field is ignored in favor of hub's one

        public Sprite Icon
        {
            get { return icon; }
        }

        public string ID
        {
            get { return id; }
        }

        public int Price
        {
            get { return price; }
        }
    }
}
