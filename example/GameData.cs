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
            .Select(t => (RemoteConfigData)GameAssets.Get(t, t.Name))
            .ToList();
    }
}
