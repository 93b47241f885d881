using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: the small data that the example's assets hold, made in code. One world of a few levels of one
/// kitchen (two dishes, two kinds of customer), the currencies and boosters, and the "Monetization Settings" asset.
/// </summary>
public static class GameData
{
    public static void Make()
    {
        MakeCurrencies();
        MakeMonetizationSettings();
        GameAssets.Make<AdReward_Main>("gemAd", "currency", GameAssets.Get<Currency>("gem"), "type", AdType.Gem);
        GameAssets.Make<AdReward_Main>("coinAd", "currency", GameAssets.Get<Currency>("coin"), "type", AdType.Coin);
        GameAssets.Make<AdReward_Energy>("energyAd");
        KitchenScene.MakeData();
    }

    private static void MakeCurrencies()
    {
        Currency("coin", CurrencyType.Coin, 100);
        Currency("gem", CurrencyType.Gem, 10);
        Currency("cupcake", CurrencyType.Cupcake, 0);
        Booster<ConsumableBooster>("puddingBooster", CurrencyType.Pudding);
        Booster<ConsumableBooster>("cupcakeBooster", CurrencyType.Cupcake);
        Booster<ConsumableBooster>("addTimeBooster", CurrencyType.AddTime);
        Booster<ConsumableBooster>("addCustomersBooster", CurrencyType.AddCustomers);
        Booster<ConsumableBooster>("secondChanceBooster", CurrencyType.SecondChance);
        Booster<ToggleableBooster>("doubleProfitBooster", CurrencyType.DoubleProfit);
        Booster<ToggleableBooster>("instantCookBooster", CurrencyType.InstantCook);
        Booster<ToggleableBooster>("noBurnBooster", CurrencyType.NoBurn);
        Booster<ToggleableBooster>("waiterBooster", CurrencyType.Waiter);
    }

    public static Currency Currency(string name, CurrencyType type, int defaultCount)
    {
        return GameAssets.Make<Currency>(name, "_name", name, "type", type, "defaultCount", defaultCount);
    }

    public static T Booster<T>(string name, CurrencyType type) where T : Booster
    {
        return GameAssets.Make<T>(name, "_name", name, "type", type, "defaultCount", 1);
    }

    private static void MakeMonetizationSettings()
    {
        MonetizationSettings settings = GameAssets.Make<MonetizationSettings>("Monetization Settings",
            "tapsellEngine", true, "tapsell_videoAds", new List<string> { "tapsell_video" },
            "shoppingEngine", GameAssets.Get<MonetizationTools.NativeDoubleEngine>());
        AssetTable.Register("Monetization Settings", settings);
        settings.remoteConfigDataHolder = typeof(RemoteConfigData).Assembly.GetTypes()
            .Where(t => typeof(RemoteConfigData).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
            .Select(t => Wiring.Set((RemoteConfigData)GameAssets.Get(t, t.Name), "remote_key", t.Name))
            .ToList();
        Wiring.Set(GameAssets.Get<MonetizationTools.Shopping_Remote>(), "remoteObject", new MonetizationTools.ShoppingItemsWrapper
        {
            remoteData = new MonetizationTools.ShoppingRemoteData { isNative = true },
            items = new List<ShoppingItem>
            {
                Item("gems_small", "gem", "10,000", CurrencyType.Gem, 50),
                Item("gems_big", "gem", "30,000", CurrencyType.Gem, 200),
                Item("energy_unlimited", "energy", "20", CurrencyType.Energy, 120),
                Item("custom_offer", "custom", "25,000", CurrencyType.Gem, 100, CurrencyType.Coin, 5000),
                Item("special_bundle", "special", "40,000", CurrencyType.Gem, 150, CurrencyType.NoBurn, 3),
                Item("bundle_5", "normal5", "15,000", CurrencyType.Coin, 3000, CurrencyType.AddTime, 2),
                Item("bundle_7", "normal7", "20,000", CurrencyType.Coin, 5000, CurrencyType.Waiter, 2),
                Item("character_chef", "character", "35,000", CurrencyType.Character, 1),
                Item("early_pack", "early1", "9,000", CurrencyType.Gem, 80),
                Item("level_pack", "level", "12,000", CurrencyType.Gem, 90)
            }
        });
    }

    /// <summary>A store item of the catalogue: id, type, price, then what it gives (type, amount, ...).</summary>
    private static ShoppingItem Item(string id, string type, string price, params object[] gives)
    {
        ShoppingItem item = new ShoppingItem
        {
            itemId = id, uniqueId = id, type = type, price = price, duration = 48, startDate = new DateTime(2026, 1, 1),
            purchases = new List<PurchaseClass>(),
            texts = new List<TextClass> { new TextClass { tag = "title", key = "Shop/" + id }, new TextClass { tag = "level", key = "3" } }
        };
        for (int i = 0; i < gives.Length; i += 2)
        {
            item.purchases.Add(new PurchaseClass { type = (CurrencyType)gives[i], amount = (int)gives[i + 1] });
        }
        return item;
    }
}
