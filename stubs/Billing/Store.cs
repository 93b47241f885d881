// Stands in for the app stores behind the shopping engines (CafeBazaar, Zarinpal and the global store), which cannot be had here:
// every purchase answers "not paid" and no store price is known. Only a test's own call to AnswerPaidForTests makes purchases
// answer paid; a store keeps each paid purchase until it is consumed, so a later check finds it.
using System;
using System.Collections.Generic;

namespace Billing
{
    public class StorePurchase
    {
        public StorePurchase(string productId, uint purchaseId)
        {
            ProductId = productId;
            PurchaseId = purchaseId;
        }

        public string ProductId { get; }
        public uint PurchaseId { get; }
    }

    public static class Store
    {
        private static bool answerPaid;
        private static uint lastPurchaseId;
        private static readonly List<KeyValuePair<string, StorePurchase>> held = new List<KeyValuePair<string, StorePurchase>>();

        /// <summary>
        /// For tests only: from now on purchases answer paid (true) or not paid (false).
        /// </summary>
        public static void AnswerPaidForTests(bool paid)
        {
            answerPaid = paid;
        }

        /// <summary>
        /// Answers at once: paid with a new purchase id, or not paid with id 0.
        /// </summary>
        public static void Purchase(string store, string productId, Action<bool, uint> onResult)
        {
            bool paid = answerPaid;
            uint purchaseId = paid ? ++lastPurchaseId : 0;
            Console.WriteLine("[Store " + store + "] purchase " + productId + ": " + (paid ? "paid, id " + purchaseId : "not paid"));
            if (paid)
            {
                held.Add(new KeyValuePair<string, StorePurchase>(store, new StorePurchase(productId, purchaseId)));
            }
            onResult(paid, purchaseId);
        }

        /// <summary>
        /// No store answers, so no price is known.
        /// </summary>
        public static string GetPrice(string store, string productId)
        {
            return null;
        }

        /// <summary>
        /// The store's paid purchases not consumed yet.
        /// </summary>
        public static List<StorePurchase> FindPurchases(string store)
        {
            return held.FindAll(p => p.Key == store).ConvertAll(p => p.Value);
        }

        public static void Consume(string store, uint purchaseId)
        {
            held.RemoveAll(p => p.Key == store && p.Value.PurchaseId == purchaseId);
            Console.WriteLine("[Store " + store + "] purchase " + purchaseId + " consumed");
        }
    }
}
