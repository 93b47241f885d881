/*
 * Builds every data asset of the example in code. Each asset is made through GameAssets.Make, or
 * fetched or made on first use through GameAssets.Get, and the remote config assets get their
 * values through Wiring.Set on "remoteObject". A few assets are put in AssetTable under a name.
 * Order matters: Make stores its new asset under the key and replaces whatever was there, so an
 * asset must be made before any other asset fetches it by name, or the earlier fetch keeps a
 * separate copy.
 */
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
    /// <summary>
    /// Runs each group of assets in turn; the groups lean on assets made by the groups before them.
    /// </summary>
    public static void Make()
    {
        // The currencies come first, because the ad rewards and currency lists below fetch them by
        // name and must get these instances rather than blank ones.
        MakeCurrencies();
        MakeMonetizationSettings();
        // AdReward is a named type, so this reward is found by any field named "gemAd" (key
        // "gemad"), and its currency is the gem made above.
        GameAssets.Make<AdReward_Main>("gemAd", "currency", GameAssets.Get<Currency>("gem"), "type", AdType.Gem);
        GameAssets.Make<AdReward_Main>("coinAd", "currency", GameAssets.Get<Currency>("coin"), "type", AdType.Coin);
        GameAssets.Make<AdReward_Energy>("energyAd");
        MakeShopAdsAndDailyParts();
        KitchenScene.MakeData();
        MakeAchievements();
        DailyAndMenuParts.MakeData();
        WorldSceneParts.MakeData();
    }

    private static void MakeAchievements()
    {
        // Each name becomes an Achievement whose id is its index in this array (0 to 6), with the
        // same three steps of 3, 10 and 30.
        string[] names = { "customerServeAchievement", "likeAchievement", "x3ComboAchievement", "x4ComboAchievement", "x5ComboAchievement", "dayAchievement", "achievement" };
        AchievementList list = GameAssets.Make<AchievementList>("Achievements", "achievements",
            names.Select((name, id) => GameAssets.Make<Achievement>(name, "id", id, "counts", new[] { 3, 10, 30 })).ToArray());
        // The list is reached by its table name; AchievementList is not a named type, so
        // GameAssets keys it by its type alone.
        AssetTable.Register("achievements", list);
        // Get makes "world1" on first use and fills its empty references, so the list holds that
        // one world.
        AssetTable.Register("worlds", GameAssets.Make<WorldItemInfoList>("Worlds", "worldItemInfos", new[] { GameAssets.Get<WorldItemInfo>("world1") }));
    }

    private static void MakeCurrencies()
    {
        // Coins start at 100 and gems at 10.
        Currency("coin", CurrencyType.Coin, 100);
        Currency("gem", CurrencyType.Gem, 10);
        // Each booster starts at a count of 1. Fields named "cupcakes" or "cupcakeBooster" reach
        // the "cupcake" one through the GameAssets aliases.
        Booster<ConsumableBooster>("puddingBooster", CurrencyType.Pudding);
        Booster<ConsumableBooster>("cupcake", CurrencyType.Cupcake);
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
        // The "_name" field gets the asset's own name.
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
        // Registered under this name so the table can hand out this instance.
        AssetTable.Register("Monetization Settings", settings);
        // Every concrete, non-generic RemoteConfigData type in that assembly gets one asset, whose
        // remote_key is its type name. A later call such as Get<Ad_Remote>() names the asset after
        // the type, so it reaches the same asset held in this list.
        settings.remoteConfigDataHolder = typeof(RemoteConfigData).Assembly.GetTypes()
            .Where(t => typeof(RemoteConfigData).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
            .Select(t => Wiring.Set((RemoteConfigData)GameAssets.Get(t, t.Name), "remote_key", t.Name))
            .ToList();
        Wiring.Set(GameAssets.Get<Ad_Remote>(), "remoteObject", new Ad_RemoteData
        {
            startLevel = 3, spacing = 0, freeGems = 5, gemAdLimit = 3, freeCoins = 100, coinAdLimit = 3, energyAdLimit = 3,
            dailyTaskAdLimit = 2, dailyBonusMultiplier = 2, reviveAdLimit_AC = 1, reviveAdLimit_AT = 1, reviveAdLimit_SC = 1
        });
        Wiring.Set(GameAssets.Get<Energy_Remote>(), "remoteObject", new Energy_RemoteData { recoveringTime = 20, refillCost = 10, notifLimit = 1 });
        // Two return notifications, one with delay 0 and one with delay 24.
        Wiring.Set(GameAssets.Get<LocalNotification_RemoteConfigData>(), "remoteObject", new LocalNotification_Remote
        {
            startClock = 19, minuteRange = 0, startDiff_tillClock = 2, notifs = new List<LocalNotifClass>
            {
                new LocalNotifClass { title = "Return_Title", content = "Return_Content", delay = 0 },
                new LocalNotifClass { title = "Return_Title", content = "Return_Content", delay = 24 }
            }
        });
        // The optional notifications are told apart by their tags, "dailyBonus" and "energy".
        GameAssets.Get<LocalNotification_RemoteConfigData>().optionalNotifs = new List<NotifInfoClass>
        {
            new NotifInfoClass("DailyBonus_Title", "DailyBonus_Content", default) { tag = "dailyBonus" },
            new NotifInfoClass("Energy_Title", "Energy_Content", default) { tag = "energy" }
        };
        Wiring.Set(GameAssets.Get<Chest_Remote>(), "remoteObject", new Chest_RemoteData { minReward = 5, rewardPerLevel = 0.5f, maxReward = 30 });
        Wiring.Set(GameAssets.Get<Cupcake_Remote>(), "remoteObject", new Cupcake_RemoteData
        {
            cupcakeCoolDown = 60, maxStorageCapacity = 25, baseStorageUpgradeCost = 10, additionalStorageUpgradeCost = 5
        });
        // The cupcake cooldown timer's name, like the energy timers' names below.
        Wiring.Set(GameAssets.Get<MainMenuCupcake>().CoolDown, "name", "Cupcake");
        Wiring.Set(GameAssets.Get<NoticeTextManager>(), "noNetworkString", new I2.Loc.LocalizedString("UI/NoNetwork"));
        Wiring.Set(GameAssets.Get<ShoppingManager>(), "purchasedNoticeText", new I2.Loc.LocalizedString("UI/Purchased"));
        Wiring.Set(GameAssets.Get<AppInfo_RemoteConfigData>(), "remoteObject", new AppInfo_Remote { updateUrl = "https://example.com/update" });
        // The first level's map tutorial is off: the kitchen teaches that level. The extra job's tutorial is on.
        Wiring.Set(GameAssets.Get<MapTutorial_Remote>(), "remoteObject", new MapTutorial_RemoteData { isExtraJobTutorialAvailable = true, disabledTutorials = new System.Collections.Generic.List<int> { 0 } });
        Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = true, noticeLevel = 1, startLevel = 3, endLevel = 40 });
        Wiring.Set(GameAssets.Get<RateUs_Remote>(), "remoteObject", new RateUs_RemoteData { rateLevels = new[] { 3, 8 } });
        Wiring.Set(GameAssets.Get<GameLanguageSettings>(), "defaultLanguage", GameLanguageSettings.Language.English);
        Wiring.Set(GameAssets.Get<MainMenuCupcake>(), "cupcakeStorageLimitNotice", new I2.Loc.LocalizedString("UI/CupcakeStorageFull"));
        // Seven days that alternate coins and gems. Even days give 100×(day+1) coins, so 100, 300,
        // 500, 700 on days 0, 2, 4, 6. Odd days give day+1 gems, so 2, 4, 6 on days 1, 3, 5. The
        // sprite index is 0 for coins and 1 for gems.
        Wiring.Set(GameAssets.Get<DailyBonus_Remote>(), "remoteObject", new DailyBonus_RemoteData
        {
            notifHour = 10,
            bonuses = Enumerable.Range(0, 7).Select(day => new DailyBonus_Info
            {
                type = day % 2 == 0 ? CurrencyType.Coin : CurrencyType.Gem, amount = day % 2 == 0 ? 100 * (day + 1) : day + 1, spriteIndex = day % 2
            }).ToList()
        });
        // Every CurrencyType value from Cupcake up to, but not including, Character costs 5. This
        // rests on the enum's declared order.
        Wiring.Set(GameAssets.Get<Boosters_Remote>(), "remoteObject", new Boosters_RemoteData
        {
            boosters = Enum.GetValues(typeof(CurrencyType)).Cast<CurrencyType>().Where(t => t >= CurrencyType.Cupcake && t < CurrencyType.Character)
                .Select(t => new Booster_RemoteInfo { type = t, purchaseCost = 5 }).ToList()
        });
        // The catalogue. Each Item gets its id, shop type and price text, followed by type and
        // amount pairs for what it gives.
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
        // Find needs an item of type "character" in the list above; its first purchase is tagged
        // "chef".
        GameAssets.Get<MonetizationTools.Shopping_Remote>().data.items.Find(item => item.type == "character").purchases[0].info = "chef";
        // A gift that support sent to one player.
        Wiring.Set(GameAssets.Get<Gift_Remote>(), "remoteObject", new Gift_RemoteData
        {
            gifts = new List<GiftRemoteClass> { new GiftRemoteClass { player_id = "player_42", gift_id = "gift_1", shopItem = Item("gift_gems", "gift", "0", CurrencyType.Gem, 25) } }
        });
    }

    /// <summary>
    /// What the shop, energy, ads, daily bonus and daily tasks read from their assets: the currency lists, the timers'
    /// save names, the currencies' art, the video zone with its engines, the main remote values and the daily tasks.
    /// </summary>
    private static void MakeShopAdsAndDailyParts()
    {
        // The same array, in this order, goes to both the currency provider and the shopping
        // manager. Get returns the asset already made under each name when it is a Currency.
        Currency[] currencies = new[] { "coin", "gem", "cupcake", "puddingBooster", "addTimeBooster", "addCustomersBooster",
            "secondChanceBooster", "doubleProfitBooster", "instantCookBooster", "noBurnBooster", "waiterBooster" }
            .Select(name => GameAssets.Get<Currency>(name)).ToArray();
        Wiring.Set(GameAssets.Get<CurrencyProvider>(), "currencies", currencies);
        Wiring.Set(GameAssets.Get<ShoppingManager>(), "currencies", currencies);
        // The two energy timers get separate names, "EnergyRecovering" and "EnergyUnlimited".
        Wiring.Set(GameAssets.Get<Energy>().RecoveringTime, "name", "EnergyRecovering");
        Wiring.Set(GameAssets.Get<Energy>().UnlimitedTime, "name", "EnergyUnlimited");
        // Builds count sprites named name plus index, such as "currency0" and "currency1", each
        // loaded by Placeholder from "Art/" in Resources.
        Func<int, string, Sprite[]> art = (count, name) => Enumerable.Range(0, count).Select(i => (Sprite)GameAssets.Placeholder(typeof(Sprite), name + i)).ToArray();
        // One sprite, and one high-quality sprite, for each CurrencyType value.
        int types = Enum.GetValues(typeof(CurrencyType)).Length;
        Wiring.With(GameAssets.Get<CurrencySpriteProvider>(), "currenciesSprites", art(types, "currency"), "currenciesHQSprites", art(types, "currencyHQ"),
            "gemSprites", art(2, "gems"), "coinSprites", art(2, "coins"));

        MonetizationSettings settings = GameAssets.Get<MonetizationSettings>();
        settings.unityAds_videoAds.Add("unityads_video");
        // The "video" zone lists its engines in order, each engine paired with the zone id added
        // to its settings list.
        settings.VideoZones.Add(new AdZoneArray { zoneName = "video", _engineZones = new List<AdZone>
        {
            new AdZone { engine = GameAssets.Make<TapsellEngine>("TapsellEngine", "engineName", "Tapsell"), zone = "tapsell_video" },
            new AdZone { engine = GameAssets.Make<UnityAdsEngine>("UnityAdsEngine", "engineName", "UnityAds"), zone = "unityads_video" }
        } });
        // Deema waits last in the zone, off until the settings switch it on.
        settings.deema_videoAds.Add("deema_video");
        settings.VideoZones[0]._engineZones.Add(new AdZone { engine = GameAssets.Make<DeemaEngine>("DeemaEngine", "engineName", "Deema"), zone = "deema_video" });

        Wiring.Set(GameAssets.Get<MainInfo_RemoteConfigData>(), "remoteObject", new MainInfo_Remote { specialStartLevel = 1, earlyLimit_RD = 3, earlyLimit_SC = 100 });
        // Four task kinds, each with its target count and coin reward. Refreshing a task costs 5
        // gems, and the task bonus is 7 gems.
        Wiring.Set(GameAssets.Get<DailyTask_Remote>(), "remoteObject", new DailyTasks_RemoteData
        {
            dailyTask_enabled = true, refreshGem = 5,
            tasks = new List<DailyTask_Info>
            {
                new DailyTask_Info { type = TaskType.pass, count = 2, coin = 40 }, new DailyTask_Info { type = TaskType.coin, count = 100, coin = 30 },
                new DailyTask_Info { type = TaskType.boost, count = 1, coin = 20 }, new DailyTask_Info { type = TaskType.threestar, count = 1, coin = 50 }
            },
            taskBonuses = new List<PurchaseClass> { new PurchaseClass { type = CurrencyType.Gem, amount = 7 } },
            achievementRewards = new List<int> { 5, 10, 20 }
        });
        // Three DailyTask assets, "dailyTask0" to "dailyTask2", whose index is their position.
        Wiring.Set(GameAssets.Get<DailyTaskManager>(), "dailyTasks", Enumerable.Range(0, 3).Select(i => GameAssets.Make<DailyTask>("dailyTask" + i, "index", i)).ToArray());
    }

    /// <summary>A store item of the catalogue: id, type, price, then what it gives (type, amount, ...).</summary>
    private static ShoppingItem Item(string id, string type, string price, params object[] gives)
    {
        // The item's id serves as both its store id and its unique id. The title text key is the
        // id itself; each item runs for a duration of 48, and its level text is "3".
        ShoppingItem item = new ShoppingItem
        {
            itemId = id, uniqueId = id, type = type, price = price, duration = 48, startDate = new DateTime(2026, 1, 1),
            purchases = new List<PurchaseClass>(),
            texts = new List<TextClass> { new TextClass { tag = "title", key = id }, new TextClass { tag = "level", key = "3" } }
        };
        // The gives are read in pairs of type and amount. For example, "custom_offer" gives 100
        // gems and 5000 coins as two purchases.
        for (int i = 0; i < gives.Length; i += 2)
        {
            // Each pair needs a CurrencyType first and then a boxed int, since both are unboxed by
            // a direct cast.
            item.purchases.Add(new PurchaseClass { type = (CurrencyType)gives[i], amount = (int)gives[i + 1] });
        }
        return item;
    }
}
