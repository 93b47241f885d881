/*
 * Handles real-money shop purchases. Purchase stores the item in a static field, logs a click and
 * starts the store purchase with ShoppingCallBack as the handler. On success the callback grants
 * the contents, reports offer types to specialOfferInfo, logs analytics, raises the purchase event
 * and shows a notice. It saves the receipt when anything was granted. The static item is cleared
 * after each result, so one purchase is tracked at a time.
 */
using MonetizationTools;
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "MainMenu/ShoppingManager")]
public class ShoppingManager : ScriptableObject
{
    [SerializeField] Energy energy;
    [SerializeField] LevelStateManager levelStateManager;
    [SerializeField] SpecialOfferInfo specialOfferInfo;
    [SerializeField] GameEvent OnSpecialOfferEnded;
    [SerializeField] GameEvent OnSomethingPurchased;
    [SerializeField] NoticeTextManager noticeTextManager;
    [SerializeField] I2.Loc.LocalizedString purchasedNoticeText;
    [SerializeField] I2.Loc.LocalizedString noNetworkNoticeText;
    [SerializeField] CurrencyProvider currencyProvider;
    [SerializeField] Currency[] currencies;
    private static ShoppingItem shoppingItem;
    /// <summary>
    /// True when the item has a non-empty "nonconsume" text; set again on each Purchase.
    /// </summary>
    public static bool isNonConsume;


    public void Purchase(ShoppingItem shoppingItem)
    {
        ShoppingManager.shoppingItem = shoppingItem;
        HappyAnalyticEvents.LogEvent("ShopItem:Clicked:" + shoppingItem.type + "_" + shoppingItem.itemId,
            "ShopItem_" + shoppingItem.type + "-" + shoppingItem.itemId + "_Clicked", "");

        isNonConsume = !string.IsNullOrEmpty(shoppingItem.FindText("nonconsume"));
        Shopping.doPurchase(shoppingItem.itemId, shoppingItem.type, ShoppingCallBack);
    }

    public void ShoppingCallBack(ShoppingResultClass result)
    {
        if (result.result == ShoppingResult.success)
        {
            if (shoppingItem == null)
            {
                shoppingItem = Shopping.items[result.packageId];
            }
            // Items are granted only for a successful result with a known item.
            if (shoppingItem != null)
            {
                OnPurchased(result.purchaseId);
            }
        }
        // The result is handled, so a later one, such as a recovered purchase, is looked up by its package id.
        shoppingItem = null;
    }

    /// <summary>
    /// The receipt is saved with purchaseId only when RecieveItems granted something; the default
    /// is 0.
    /// </summary>
    private void OnPurchased(uint purchaseId = 0)
    {
        // Currency snapshots taken before and after granting bracket the purchase in analytics.
        HappyAnalyticEvents.Firebase_ExtraInfo("ecommerce_before", currencyProvider.ResourceInfo_Currency());

        bool flag = RecieveItems(shoppingItem);

        // Custom, level and any type containing "early" are also reported to specialOfferInfo.
        if (shoppingItem.type == "custom" || shoppingItem.type.Contains("early") || shoppingItem.type == "level")
        {
            specialOfferInfo.OnPurchased();
        }

        SendAnalyticsEvents();

        OnSomethingPurchased.Raise();
        noticeTextManager.ShowNotice(purchasedNoticeText.ToString());

        if (flag)
            Shopping.saveReceivedItem(purchaseId);

        HappyAnalyticEvents.Firebase_ExtraInfo("ecommerce_after", currencyProvider.ResourceInfo_Currency());
    }

    /// <summary>
    /// Grants every purchase in the item and returns true when at least one was granted. Energy
    /// starts unlimited energy for its amount, characters go to specialOfferInfo, and other types
    /// go to the first currency of that type. A type with no matching currency is skipped.
    /// </summary>
    public bool RecieveItems(ShoppingItem itemInfo)
    {
        bool flag = false;

        List<CurrencyType> purchases = new List<CurrencyType>();
        for (int i = 0; i < itemInfo.purchases.Count; i++)
        {
            // Characters and zero amounts get no flying icon, but are still granted below.
            if (itemInfo.purchases[i].type != CurrencyType.Character && itemInfo.purchases[i].amount > 0)
                purchases.Add(itemInfo.purchases[i].type);

            if (itemInfo.purchases[i].type == CurrencyType.Energy)
            {
                energy.StartUnlimitedEnergy(itemInfo.purchases[i].amount);
                flag = true;
            }
            else if (itemInfo.purchases[i].type == CurrencyType.Character)
            {
                specialOfferInfo.Character_Purchased(itemInfo.purchases[i]);
                flag = true;
            }
            else
            {
                for (int j = 0; j < currencies.Length; j++)
                {
                    if (itemInfo.purchases[i].type == currencies[j].Type)
                    {
                        currencies[j].Add(itemInfo.purchases[i].amount, true);
                        flag = true;
                        break;
                    }
                }
            }
        }

        if (LoadingManager.currentScene == GameScene.World)
        {
            // In the world scene the granted types fly from the world origin.
            FlyingCurrenciesController.Instance.FlyList(purchases, Vector3.zero);
        }
        return flag;
    }

    private void SendAnalyticsEvents()
    {
        HappyAnalyticEvents.LogEvent("ShopItem:Purchased:" + shoppingItem.type + "_" + shoppingItem.itemId, "ShopItem_" + shoppingItem.type + "-" + shoppingItem.itemId + "_Purchased", "");

        if (shoppingItem.type.Contains("early"))
        {
            HappyAnalyticEvents.Firebase_ExtraInfo("Buy_Early", "");
        }
        else if (shoppingItem.type == "level")
        {
            HappyAnalyticEvents.Firebase_ExtraInfo("Buy_Level", "");
        }
        else if (shoppingItem.type == "custom")
        {
            HappyAnalyticEvents.Firebase_ExtraInfo("Buy_Special", "");
        }

        // Adds the level index and the previous level's state clamped to 1..3, so level 12 with
        // state 5 gives "_L.12_SL.3".
        string PlayerInfoForEvent = "_L." + PlayerInfo.LevelIndex + "_SL." + Mathf.Clamp((int)levelStateManager.GetState(PlayerInfo.LevelIndex - 1), 1, 3);

        // The last argument is the level index plus one, as text.
        HappyAnalyticEvents.Shop_Ecommerce(shoppingItem, "", PlayerInfoForEvent, (PlayerInfo.LevelIndex + 1).ToString());
    }
}
