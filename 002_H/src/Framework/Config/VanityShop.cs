/*
 * Serializable vanity shop category grouping items under a category key and an optional display
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [Serializable]
    public class VanityShop
    {
        [SerializeField]
        private List<VanityShopItem> vanityItemsShopList = new List<VanityShopItem>();

        [SerializeField]
        private string itemsCategory = string.Empty;

        [SerializeField]
        private string itemsCategoryName = string.Empty;

        public List<VanityShopItem> VanityItemsShopList
        {
            get { return vanityItemsShopList; }
        }

        public string ItemsCategory
        {
            get { return itemsCategory; }
        }

        /// <summary>
        /// Falls back to the category key when no display name is set: with itemsCategory "hats"
        /// and an empty itemsCategoryName, this returns "hats".
        /// </summary>
        public string ItemsCategoryName
        {
            get
            {
                if (string.IsNullOrEmpty(itemsCategoryName))
                {
                    return itemsCategory;
                }

                return itemsCategoryName;
            }
        }
    }
}
