using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using UnityEngine;

namespace MonetizationTools
{
    /// <summary>
    /// A store the shop sells through. Product ids sent to the store are the item id and type
    /// joined with "___", as Shopping builds them. A purchase id whose items were given is saved,
    /// so a later check does not give them again.
    /// </summary>
    public abstract class ShoppingEngine : ScriptableObject
    {
        const string receivedPurchasesKey = "MTools_ReceivedPurchases";

        string storeName => GetType().Name;

        /// <summary>
        /// Takes the store's price text for each catalogue item the store knows.
        /// </summary>
        public virtual void updatePrices(Shopping_Remote shoppingData)
        {
            for (int i = 0; i < shoppingData.items.Count; i++)
            {
                ShoppingItem item = shoppingData.items[i];
                string price = Store.GetPrice(storeName, item.itemId + "___" + item.type);
                if (price != null)
                {
                    item.storePrice = price;
                }
            }
        }

        public virtual void doPurchase(string productId, Action<ShoppingResultClass> resultCallback)
        {
            Store.Purchase(storeName, productId, (paid, purchaseId) =>
            {
                resultCallback?.Invoke(CreateResult(productId, purchaseId, paid ? ShoppingResult.success : ShoppingResult.failed));
            });
        }

        public virtual void saveReceivedItem(uint purchaseId)
        {
            List<string> received = ReceivedPurchases;
            received.Add(purchaseId.ToString());
            PlayerPrefs.SetString(receivedPurchasesKey, string.Join(",", received));
            Store.Consume(storeName, purchaseId);
        }

        /// <summary>
        /// Reports each paid purchase the store still holds whose items were not given yet.
        /// </summary>
        public virtual void VerifyPurchases(Action<ShoppingResultClass> resultCallback)
        {
            List<string> received = ReceivedPurchases;
            foreach (StorePurchase purchase in Store.FindPurchases(storeName))
            {
                if (!received.Contains(purchase.PurchaseId.ToString()))
                {
                    resultCallback?.Invoke(CreateResult(purchase.ProductId, purchase.PurchaseId, ShoppingResult.success));
                }
            }
        }

        /// <summary>
        /// The id of the last purchase whose items were given; empty before any.
        /// </summary>
        public string LastReceivedPurchase => ReceivedPurchases.LastOrDefault() ?? "";

        List<string> ReceivedPurchases => PlayerPrefs.GetString(receivedPurchasesKey, "")
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        static ShoppingResultClass CreateResult(string productId, uint purchaseId, ShoppingResult result)
        {
            int separator = productId.IndexOf("___", StringComparison.Ordinal);
            return new ShoppingResultClass
            {
                packageId = separator < 0 ? productId : productId.Substring(0, separator),
                type = separator < 0 ? "" : productId.Substring(separator + 3),
                purchaseId = purchaseId,
                result = result
            };
        }
    }
}
