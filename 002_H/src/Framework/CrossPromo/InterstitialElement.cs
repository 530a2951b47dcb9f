using System;
using UnityEngine;


namespace H.Framework.CrossPromo
{
    /// <summary>
    /// Cross Promo Interstitial structure
    /// </summary>
    [Serializable]
    public struct InterstitialElement
    {
        /// <summary>
        /// Interstitial image url
        /// </summary>
        [SerializeField]
        public string imageLink;

        /// <summary>
        /// Deep link url, generally link to the game
        /// </summary>
        [SerializeField]
        public string deepLink;

        /// <summary>
        /// Both links are stored as given; nothing checks their format.
        /// </summary>
        public InterstitialElement(string imageLink, string deepLink)
        {
            this.imageLink = imageLink;
            this.deepLink = deepLink;
        }
    }
}
