// Stand-in for the store's in-app billing: every purchase is answered unpaid, unless a test has
// called SetPaidForTests(true).
using System;
using UnityEngine;

namespace Billing
{
    public static class BillingService
    {
        static bool paid;

        /// <summary>Only for tests: makes the following purchases answer paid (or unpaid again).</summary>
        public static void SetPaidForTests(bool value)
        {
            paid = value;
        }

        /// <summary>Buys a product; onResult is told whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("[billing] purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
            if (onResult != null)
            {
                onResult(paid);
            }
        }
    }
}
