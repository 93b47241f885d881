using System;
using UnityEngine;
using Newtonsoft.Json;

namespace MonetizationTools
{
    /// <summary>
    /// Holds two engine assets to combine in one engine.
    /// </summary>
    [CreateAssetMenu(menuName = "ShoppingEngine/DoubleEngine")]
    public class DoubleEngine : ShoppingEngine
    {
        public ZarinEngine zarinEngine;
        public GlobalStoreEngine globalStoreEngine;

        /// <summary>
        /// Each call goes to the global store's own billing when the remote data says the shopping
        /// is native, else to Zarinpal.
        /// </summary>
        ShoppingEngine engine => Shopping.isNative ? (ShoppingEngine)globalStoreEngine : zarinEngine;

        public override void updatePrices(Shopping_Remote shoppingData)
        {
            engine.updatePrices(shoppingData);
        }

        public override void doPurchase(string productId, Action<ShoppingResultClass> resultCallback)
        {
            engine.doPurchase(productId, resultCallback);
        }

        public override void saveReceivedItem(uint purchaseId)
        {
            engine.saveReceivedItem(purchaseId);
        }

        public override void VerifyPurchases(Action<ShoppingResultClass> resultCallback)
        {
            engine.VerifyPurchases(resultCallback);
        }
    }
}
