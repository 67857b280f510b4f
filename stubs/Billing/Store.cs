// Stand-in for the app store's billing service (in-app purchases) that MyIAPManager buys through.
// Plain billing stand-in: every purchase answers not paid and no prices are known. Only a test's own
// call (MarkPaid, SetPrice) may mark a product paid or give it a price; the game never calls those.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        static readonly HashSet<string> paidProducts = new HashSet<string>();
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

        // the store's localized price of a product, "" while it knows none
        public static string LocalizedPrice(string productId)
        {
            string price;
            return prices.TryGetValue(productId, out price) ? price : string.Empty;
        }

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = paidProducts.Contains(productId);
            Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
            onResult(paid);
        }

        public static void MarkPaid(string productId)
        {
            paidProducts.Add(productId);
        }

        public static void SetPrice(string productId, string price)
        {
            prices[productId] = price;
        }

        public static void Reset()
        {
            paidProducts.Clear();
            prices.Clear();
        }
    }
}
