/*
 * Static front for purchases, passing each call to the shopping engine named in the settings. At
 * init, prices are updated from the remote shopping data, right away if it is present, otherwise
 * by a coroutine once it appears. The last purchase's callback is kept so that when the app
 * regains focus the engine can verify purchases and report through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MonetizationTools
{
    public class Shopping : MTSingleton<Shopping>
    {
        /// <summary>
        /// Both flags read the remote shopping data, so they need it loaded first.
        /// </summary>
        public static bool isNative => Instance.monetizationSettings.remoteShoppingData.items.remoteData.isNative;
        public static bool mixedShopping => Instance.monetizationSettings.remoteShoppingData.items.remoteData.mixedShopping;
        // The last purchase's result path, which a check on return also gives its findings through.
        static System.Action<ShoppingResultClass> purchaseCallback;
        protected override void init()
        {
            if (Instance.monetizationSettings.remoteShoppingData != null)
            {

                UpdatePrices();
            }
            else
            {
                StartCoroutine(WaitForShoppingData());
            }
        }

        private void UpdatePrices()
        {
            MTDebug.Log<Shopping>("Updating prices");
            Instance.monetizationSettings.shoppingEngine.updatePrices(Instance.monetizationSettings.remoteShoppingData);
        }

        public static void doPurchase(int packageIndex, string type, System.Action<ShoppingResultClass> resultCallback)
        {
            // The index is taken into the remote item list, so it must be within that list's
            // range.
            doPurchase(items[packageIndex].itemId, type, resultCallback);
        }
        public static void doPurchase(string packageId, string type, System.Action<ShoppingResultClass> resultCallback)
        {
            purchaseCallback = resultCallback;
            // The engine gets one id joining package and type with three underscores, e.g.
            // "coins10" and "gem" become "coins10___gem".
            Instance.monetizationSettings.shoppingEngine.doPurchase(packageId + "___" + type, resultCallback);
        }


        public static void saveReceivedItem(uint purchaseId)
        {
            Instance.monetizationSettings.shoppingEngine.saveReceivedItem(purchaseId);
        }

        public static ShoppingItemsWrapper items => Instance.monetizationSettings.remoteShoppingData.items;

        public static List<ShoppingItem> itemsByType(string type)
        {
            return Instance.monetizationSettings.remoteShoppingData.itemsByType(type);
        }

        private void OnApplicationFocus(bool pause)
        {
            MTDebug.Log<Shopping>("OnApplicationFocus : " + pause);
            // Unity passes true when the app gains focus, so verification runs on return; the
            // callback is null if no purchase has been started yet.
            if (pause && Instance.monetizationSettings.remoteShoppingData != null)
            {
                Instance.monetizationSettings.shoppingEngine.VerifyPurchases(purchaseCallback);
            }
        }

        IEnumerator WaitForShoppingData() // if shoppingData was not defined on start of the game, wait for it and continue
        {
            yield return new WaitUntil(() => Instance.monetizationSettings.remoteShoppingData != null);
            UpdatePrices();
        }

    }
}
