/*
 * Shopping engine asset that forwards each call to one of two engines, picked anew on every call
 * from Shopping.isNative: the CafeBazaar engine when true, the Zarinpal engine otherwise. Both
 * fields must be set on the asset, and the settings must already hold remote shopping data because
 * isNative reads it.
 */
using System;
using UnityEngine;

namespace MonetizationTools
{

    [CreateAssetMenu(menuName = "ShoppingEngine/NativeDoubleEngine")]
    public class NativeDoubleEngine : ShoppingEngine
    {
        public ZarinEngine zarinEngine;
        public CafeBazaarEngine cafeBazaarEngine;

        /// <summary>
        /// Each call goes to CafeBazaar's own billing when the remote data says the shopping is
        /// native, else to Zarinpal.
        /// </summary>
        ShoppingEngine engine => Shopping.isNative ? (ShoppingEngine)cafeBazaarEngine : zarinEngine;

        public override void updatePrices(Shopping_Remote shoppingData)
        {
            engine.updatePrices(shoppingData);
        }

        /// <summary>
        /// The product id passes through unchanged, so it keeps the package___type form that
        /// Shopping builds.
        /// </summary>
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
