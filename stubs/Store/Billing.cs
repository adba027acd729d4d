// Stand-in for the app store's billing service. It answers unpaid: it holds no purchase unless a test's
// own call grants one.
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
    public static class Billing
    {
        static readonly List<string> owned = new List<string>();

        /// <summary>The products this player owns, as the store restores them.</summary>
        public static string[] RestorePurchases()
        {
            Engine.Print("store: restore purchases -> [" + string.Join(", ", owned) + "]");
            return owned.ToArray();
        }

        /// <summary>For tests only: the player owns this product.</summary>
        public static void Grant(string productId) => owned.Add(productId);

        public static void Clear() => owned.Clear();
    }
}
