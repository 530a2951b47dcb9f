// Stand-in for the app store's billing service that sells the hard currency products (the code
// names no billing SDK): a plain stand-in that answers every purchase unpaid. Only a test's own
// call to SetPaid(true) makes it answer paid, until EngineLoop.Reset.
using System;
using UnityEngine;

namespace Store
{
    public static class AppStore
    {
        private static bool paid;
        private static Action<string, bool> purchaseFinished;

        static AppStore()
        {
            EngineLoop.Resetting += () =>
            {
                paid = false;
                purchaseFinished = null;
            };
        }

        /// <summary>Stand-in only, for tests: whether purchases answer paid.</summary>
        public static void SetPaid(bool value)
        {
            paid = value;
        }

        /// <summary>Connects to the store; every purchase's result goes to <paramref name="onPurchaseFinished"/> (product id, paid).</summary>
        public static void Initialize(Action<string, bool> onPurchaseFinished)
        {
            purchaseFinished = onPurchaseFinished;
        }

        public static void Purchase(string productId)
        {
            Debug.Log("[Store] purchase " + productId + (paid ? ": paid" : ": unpaid"));
            if (purchaseFinished != null)
            {
                purchaseFinished(productId, paid);
            }
        }
    }
}
