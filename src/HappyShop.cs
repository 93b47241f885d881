using System;
using System.Collections.Generic;
using MonetizationTools;
using UnityEngine;

/// <summary>
/// Timed offer packs from the shop's items. A pack becomes active for this player the first time
/// it is offered, and then runs for its item's duration in hours; its dates are kept in
/// PlayerPrefs under the pack's key. A removed pack is never offered again.
/// </summary>
public class HappyShop
{
    private static HappyShop _instance;

    public static HappyShop instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HappyShop();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first item of the type whose offer has begun and whose pack is neither removed nor
    /// over; null when there is none. Offering it starts its pack.
    /// </summary>
    public ShoppingItem Offer_byType(HappyShopEnum shopEnum)
    {
        List<ShoppingItem> items = Shopping.itemsByType(shopEnum.ToString());
        for (int i = 0; i < items.Count; i++)
        {
            string key = PackKey_Create(items[i]);
            if (PlayerPrefs.GetInt(key + "_Removed", 0) == 1 || items[i].startDate > DateTime.Now)
            {
                continue;
            }
            if (!PlayerPrefs.HasKey(key + "_Start"))
            {
                DateTime startDate = DateTime.Now;
                PlayerPrefs.SetString(key + "_Start", startDate.Ticks.ToString());
                PlayerPrefs.SetString(key + "_End", (startDate + TimeSpan.FromHours(items[i].duration)).Ticks.ToString());
            }
            if (PackActive_EndDate(key) > DateTime.Now)
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// For example an item of type "character" with id "chef_1" gives "HappyShop_character_chef_1".
    /// </summary>
    public static string PackKey_Create(ShoppingItem itemInfo)
    {
        return "HappyShop_" + itemInfo.type + "_" + itemInfo.itemId;
    }

    /// <summary>
    /// DateTime.MinValue for a pack that was never started.
    /// </summary>
    public static DateTime PackActive_StartDate(ShoppingItem itemInfo)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(PackKey_Create(itemInfo) + "_Start", "0")));
    }

    public static DateTime PackActive_EndDate(ShoppingItem itemInfo)
    {
        return PackActive_EndDate(PackKey_Create(itemInfo));
    }

    /// <summary>
    /// DateTime.MinValue for a pack that was never started.
    /// </summary>
    public static DateTime PackActive_EndDate(string packKey)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(packKey + "_End", "0")));
    }

    /// <summary>
    /// Ends the pack for good, whether it was bought or can no longer be bought.
    /// </summary>
    public static void PackActive_Remove(ShoppingItem itemInfo, bool isPurchased)
    {
        string key = PackKey_Create(itemInfo);
        PlayerPrefs.SetInt(key + "_Removed", 1);
        HappyAnalyticEvents.Firebase_ExtraInfo("Pack_Removed", "_T." + itemInfo.type + "_P." + (isPurchased ? 1 : 0));
    }
}
