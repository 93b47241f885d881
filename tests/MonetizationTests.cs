using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Billing;
using Deema;
using Firebase.RemoteConfig;
using MonetizationTools;
using TapsellSDK;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

/// <summary>
/// The monetization toolkit, the ads, the shop's store and the notifications, run through the
/// first commit's classes on the stand-ins (jobs 1, 8, 10 and 16).
/// </summary>
[Collection("Engine")]
public class MonetizationTests : IDisposable
{
    public MonetizationTests()
    {
        EngineLoop.Reset();
        MonetizationTestKit.ResetToolkit();
    }

    public void Dispose()
    {
        Tapsell.FailRequests = false;
        DeemaSDK.FailRequests = false;
        UnityEngine.Monetization.Monetization.FailRequests = false;
        Store.AnswerPaidForTests(false);
        EngineLoop.Reset();
        MonetizationTestKit.ResetToolkit();
    }

    [Fact]
    public void ToolkitStartsWithTheSettingsAndRemoteDataTakesItsDefaults()
    {
        var kit = new MonetizationTestKit();
        kit.Boot();

        Assert.True(MonetizationToolsManager.Initialized);
        Assert.Same(kit.Settings, MonetizationToolsManager.settings);
        Assert.NotNull(MonetizationTools.Firebase.Instance);
        Assert.NotNull(Shopping.Instance);

        // The dependency check and the fetch answer on worker threads; their results reach the
        // main thread through the Firebase component's queue.
        Assert.True(kit.RunUntil(() => MonetizationTools.Firebase.Instance.firebaseInitialized && FirebaseRemoteConfig.GetValue("startLevel").StringValue == "3"));

        // No server: the values are those of the assets.
        Assert.Equal(3, kit.AdRemote.StartLevel);
        Assert.Equal(5, kit.AdRemote.FreeGems);
        Assert.Equal(2, kit.AdRemote.DailyBonusMultiplier);
        Assert.Equal(2, kit.AdRemote.ReviveAdLimit_SC);
        Assert.Equal("5", FirebaseRemoteConfig.GetValue("freeGems").StringValue);

        // Shopping refreshed the prices: the store knows none, so the catalogue's stay.
        Assert.Same(kit.ShoppingData, kit.Settings.remoteShoppingData);
        Assert.Equal("10000", Shopping.itemsByType("gem")[0].priceString());
        Assert.Equal(2, Shopping.items.Count);
        Assert.Same(Shopping.items[1], Shopping.items["gems_large"]);
    }

    [Fact]
    public void GemPackIsNotPaidByTheStoreAndGivesNoGems()
    {
        var kit = new MonetizationTestKit();
        kit.Boot();
        ShoppingManager shoppingManager = kit.CreateShoppingManager();

        shoppingManager.Purchase(Shopping.itemsByType("gem")[0]);

        Assert.Equal(0, kit.Gem.Count);
        Assert.False(PlayerPrefs.HasKey("MTools_ReceivedPurchases"));
    }

    [Fact]
    public void GemPackPaidByTheTestsStoreGivesTheGemsOnceAndSavesThePurchase()
    {
        var kit = new MonetizationTestKit();
        kit.Boot();
        ShoppingManager shoppingManager = kit.CreateShoppingManager();
        Store.AnswerPaidForTests(true);

        shoppingManager.Purchase(Shopping.itemsByType("gem")[0]);

        Assert.Equal(100, kit.Gem.Count);
        string saved = PlayerPrefs.GetString("MTools_ReceivedPurchases", "");
        Assert.True(uint.TryParse(saved, out uint purchaseId) && purchaseId > 0, saved);

        // Coming back to the app checks the store again; nothing is given twice.
        EngineLoop.SetFocus(true);
        kit.RunFrames(5);
        Assert.Equal(100, kit.Gem.Count);
    }

    [Fact]
    public void RewardedVideoThroughAdManagerGivesItsReward()
    {
        var kit = new MonetizationTestKit();
        kit.Settings.tapsellEngine = true;
        kit.AddZone("coins", kit.Tapsell);
        kit.Boot();
        var ad = kit.CreateVideoAdButton("coins");

        kit.RunFrames(3);
        ad.AdManager.ShowAd(ad.Reward, "coins");

        Assert.True(kit.RunUntil(() => ad.Results.Contains(AdEventArgs.VideoAdDone)));
        Assert.Equal(new[] { AdEventArgs.VideoAdTryingToShow, AdEventArgs.VideoAdDone }, ad.Results);
        Assert.Equal(50, kit.Coin.Count);
        Assert.Same(ad.Reward, ad.RewardWindowEvent.AdReward);
        Assert.Equal(1, PlayerPrefs.GetInt("CoinWatchCount", 0));
    }

    [Fact]
    public void FailingAdRequestTimesOutAndGivesNoReward()
    {
        Tapsell.FailRequests = true;
        var kit = new MonetizationTestKit();
        kit.Settings.tapsellEngine = true;
        kit.AddZone("coins", kit.Tapsell);
        kit.Boot();
        var ad = kit.CreateVideoAdButton("coins");

        kit.RunFrames(3);
        Assert.False(kit.Tapsell.readyToShow("zone-tapsell"));
        ad.AdManager.ShowAd(ad.Reward, "coins");

        Assert.True(kit.RunUntil(() => ad.Results.Contains(AdEventArgs.VideoAdLoadTimeOut), 10f));
        Assert.Equal(0, kit.Coin.Count);
        Assert.Null(ad.RewardWindowEvent.AdReward);
    }

    [Fact]
    public void ZoneUsesOnlyTheEnginesTheSettingsSwitchOn()
    {
        var kit = new MonetizationTestKit();
        kit.Settings.unityAdsEngine = true;
        kit.AddZone("coins", kit.Tapsell, kit.Deema, kit.UnityAds);
        kit.Boot();
        var ad = kit.CreateVideoAdButton("coins");

        AdZoneArray zone = kit.Settings.VideoZones[0];
        Assert.Equal(3, zone._engineZones.Count);
        Assert.Same(kit.UnityAds, Assert.Single(zone.engineZones).engine);

        kit.RunFrames(3);
        Assert.False(kit.Tapsell.readyToShow("zone-tapsell"));
        Assert.False(kit.Deema.readyToShow("zone-deema"));
        Assert.True(kit.UnityAds.readyToShow("zone-unityads"));

        ad.AdManager.ShowAd(ad.Reward, "coins");

        Assert.True(kit.RunUntil(() => kit.Coin.Count == 50));
        Assert.Contains(AdEventArgs.VideoAdDone, ad.Results);
    }

    [Fact]
    public void DeemaVideoWatchedToTheEndGivesTheReward()
    {
        var kit = new MonetizationTestKit();
        kit.Settings.deemaEngine = true;
        kit.AddZone("coins", kit.Deema);
        kit.Boot();
        var ad = kit.CreateVideoAdButton("coins");

        kit.RunFrames(3);
        Assert.True(kit.Deema.readyToShow("zone-deema"));
        ad.AdManager.ShowAd(ad.Reward, "coins");

        Assert.True(kit.RunUntil(() => kit.Coin.Count == 50));
        Assert.Contains(AdEventArgs.VideoAdWatched, ad.Results);
    }

    [Fact]
    public void LocalNotificationsAreScheduledWithTheComputedTimeAndText()
    {
        var kit = new MonetizationTestKit();
        kit.Boot();

        var data = ScriptableObject.CreateInstance<LocalNotification_RemoteConfigData>();
        MonetizationTestKit.SetRemoteObject(data, new LocalNotification_Remote
        {
            startClock = 19,
            minuteRange = 0,
            startDiff_tillClock = 2,
            notifs = new List<LocalNotifClass>
            {
                new LocalNotifClass { title = "Return_Title", content = "Return_Content", delay = 0 },
                new LocalNotifClass { title = "Return_Title", content = "Return_Content", delay = 24 },
            }
        });
        MonetizationTestKit.SetField(data, "remote_key", "localNotification");

        LocalNotificationManager manager = null;
        EngineLoop.Build(() =>
        {
            var go = new GameObject("LocalNotificationManager");
            manager = go.AddComponent<LocalNotificationManager>();
            MonetizationTestKit.SetField(manager, "channelName", "Cooking");
            MonetizationTestKit.SetField(manager, "localNotif_data", data);
        });
        kit.RunFrames(2);

        AndroidNotificationChannel channel = Assert.Single(AndroidNotificationCenter.GetNotificationChannels());
        Assert.Equal("Cooking_channel", channel.Id);
        Assert.Equal(Importance.Default, channel.Importance);
        Assert.Empty(AndroidNotificationCenter.ScheduledNotifications);

        DateTime now = DateTime.Now;
        EngineLoop.SetPaused(true);

        // Today at 19:00 when that is more than two hours away, else tomorrow at 19:00; the
        // second reminder a day after the first.
        int hoursAhead = 19 - now.Hour;
        DateTime first = now + new TimeSpan(hoursAhead + (hoursAhead > 2 ? 0 : 24), -now.Minute, 0);
        var scheduled = AndroidNotificationCenter.ScheduledNotifications;
        Assert.Equal(2, scheduled.Count);
        Assert.All(scheduled, x => Assert.Equal("Cooking_channel", x.Channel));
        Assert.InRange((scheduled[0].Notification.FireTime - first).TotalSeconds, -5, 5);
        Assert.Equal(TimeSpan.FromHours(24), scheduled[1].Notification.FireTime - scheduled[0].Notification.FireTime);
        Assert.Equal(19, scheduled[0].Notification.FireTime.Hour);

        var texts = new Dictionary<string, string>
        {
            { "Your kitchen misses you", "Come back and cook something tasty!" },
            { "Customers are waiting", "New customers are hungry for your dishes." },
        };
        foreach (var notification in scheduled.Select(x => x.Notification))
        {
            Assert.True(texts.ContainsKey(notification.Title), notification.Title);
            Assert.Equal(texts[notification.Title], notification.Text);
            Assert.Equal("icon_0", notification.SmallIcon);
            Assert.Equal("icon_1", notification.LargeIcon);
        }

        // Coming back clears them.
        EngineLoop.SetPaused(false);
        Assert.Empty(AndroidNotificationCenter.ScheduledNotifications);
    }
}

/// <summary>
/// Makes the assets and objects that the monetization tests share, setting their serialized
/// fields as Unity's loader does.
/// </summary>
public class MonetizationTestKit
{
    public MonetizationSettings Settings { get; } = ScriptableObject.CreateInstance<MonetizationSettings>();
    public Ad_Remote AdRemote { get; } = ScriptableObject.CreateInstance<Ad_Remote>();
    public Shopping_Remote ShoppingData { get; } = ScriptableObject.CreateInstance<Shopping_Remote>();
    public TapsellEngine Tapsell { get; }
    public DeemaEngine Deema { get; }
    public UnityAdsEngine UnityAds { get; }
    public Currency Gem { get; }
    public Currency Coin { get; }

    public MonetizationTestKit()
    {
        SetRemoteObject(AdRemote, new Ad_RemoteData
        {
            startLevel = 3,
            spacing = 0,
            freeGems = 5,
            gemAdLimit = 4,
            freeCoins = 50,
            coinAdLimit = 4,
            energyAdLimit = 2,
            dailyTaskAdLimit = 1,
            dailyBonusMultiplier = 2,
            reviveAdLimit_AC = 1,
            reviveAdLimit_AT = 1,
            reviveAdLimit_SC = 2,
        });
        SetField(AdRemote, "remote_key", "ad");

        SetRemoteObject(ShoppingData, new ShoppingItemsWrapper
        {
            items = new List<ShoppingItem>
            {
                GemPack("gems_small", "10000", 100),
                GemPack("gems_large", "45000", 550),
            },
            remoteData = new ShoppingRemoteData(),
        });
        SetField(ShoppingData, "remote_key", "shopping");

        Settings.remoteConfigDataHolder.Add(AdRemote);
        Settings.remoteConfigDataHolder.Add(ShoppingData);
        Settings.shoppingEngine = ScriptableObject.CreateInstance<GlobalStoreEngine>();

        Tapsell = Engine<TapsellEngine>("Tapsell");
        Deema = Engine<DeemaEngine>("Deema");
        UnityAds = Engine<UnityAdsEngine>("UnityAds");
        Settings.tapsell_videoAds.Add("zone-tapsell");
        Settings.deema_videoAds.Add("zone-deema");
        Settings.unityAds_videoAds.Add("zone-unityads");

        Gem = NewCurrency("Gem", CurrencyType.Gem);
        Coin = NewCurrency("Coin", CurrencyType.Coin);
    }

    public void AddZone(string zoneName, params AdEngine[] engines)
    {
        var zone = new AdZoneArray { zoneName = zoneName, _engineZones = new List<AdZone>() };
        foreach (AdEngine engine in engines)
        {
            zone._engineZones.Add(new AdZone { engine = engine, zone = "zone-" + engine.GetType().Name.Replace("Engine", "").ToLowerInvariant() });
        }
        Settings.VideoZones.Add(zone);
    }

    /// <summary>
    /// Puts the settings where Resources.Load finds them and starts the engine's loop, which runs
    /// MonetizationToolsManager's start after the (empty) first scene.
    /// </summary>
    public void Boot()
    {
        AssetTable.Register("Monetization Settings", Settings);
        EngineLoop.Start();
        RunFrames(1);
    }

    public void RunFrames(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(1f / 30f);
        }
    }

    /// <summary>
    /// Steps frames until the condition holds, also waiting a little in real time for the work
    /// that the Firebase code hands to other threads.
    /// </summary>
    public bool RunUntil(Func<bool> condition, float maxSeconds = 5f)
    {
        var clock = Stopwatch.StartNew();
        float passed = 0f;
        while (!condition())
        {
            if (passed >= maxSeconds && clock.Elapsed > TimeSpan.FromSeconds(2))
            {
                return false;
            }
            EngineLoop.Step(1f / 30f);
            passed += 1f / 30f;
            Thread.Sleep(1);
        }
        return true;
    }

    public ShoppingManager CreateShoppingManager()
    {
        var manager = ScriptableObject.CreateInstance<ShoppingManager>();
        var provider = ScriptableObject.CreateInstance<CurrencyProvider>();
        SetField(provider, "currencies", new[] { Gem, Coin });
        var notices = ScriptableObject.CreateInstance<NoticeTextManager>();
        SetField(notices, "OpenNoticeWindowEvent", ScriptableObject.CreateInstance<GameEvent>());

        SetField(manager, "levelStateManager", ScriptableObject.CreateInstance<LevelStateManager>());
        SetField(manager, "OnSomethingPurchased", ScriptableObject.CreateInstance<GameEvent>());
        SetField(manager, "noticeTextManager", notices);
        SetField(manager, "purchasedNoticeText", new I2.Loc.LocalizedString("Shop/Purchased"));
        SetField(manager, "currencyProvider", provider);
        SetField(manager, "currencies", new[] { Gem, Coin });
        return manager;
    }

    public VideoAdButton CreateVideoAdButton(string zoneName)
    {
        var result = new VideoAdButton();
        var adEvent = ScriptableObject.CreateInstance<AdEvent>();
        result.RewardWindowEvent = ScriptableObject.CreateInstance<RewardWindowEvent>();
        SetField(result.RewardWindowEvent, "OpenRewardWindowEvent", ScriptableObject.CreateInstance<GameEvent>());
        result.AdManager = ScriptableObject.CreateInstance<AdManager>();
        SetField(result.AdManager, "adEvent", adEvent);
        SetField(result.AdManager, "rewardWindowEvent", result.RewardWindowEvent);

        result.Reward = ScriptableObject.CreateInstance<AdReward_Main>();
        SetField(result.Reward, "currency", Coin);
        SetField(result.Reward, "type", AdType.Coin);
        result.Reward.Init(AdRemote.FreeCoins, AdRemote.CoinAdLimit, true, AdRemote.Spacing);

        EngineLoop.Build(() =>
        {
            var go = new GameObject("CoinAdButton");
            result.VideoAd = go.AddComponent<VideoAd>();
            result.VideoAd.zoneId = zoneName;
            var listener = go.AddComponent<AdEventListener>();
            SetField(listener, "videoAd", result.VideoAd);
            SetField(listener, "adEvent", adEvent);
            // The scene's persistent listener of the button's show event.
            result.VideoAd.showEvent.AddListener(listener.VideoCallback);
        });
        result.VideoAd.showEvent.AddListener(x => result.Results.Add(x));
        return result;
    }

    public class VideoAdButton
    {
        public VideoAd VideoAd;
        public AdManager AdManager;
        public AdReward_Main Reward;
        public RewardWindowEvent RewardWindowEvent;
        public List<AdEventArgs> Results = new List<AdEventArgs>();
    }

    T Engine<T>(string name) where T : AdEngine
    {
        var engine = ScriptableObject.CreateInstance<T>();
        SetField(engine, "settings", Settings);
        SetField(engine, "engineName", name);
        return engine;
    }

    static ShoppingItem GemPack(string id, string price, int gems)
    {
        return new ShoppingItem
        {
            itemId = id,
            uniqueId = id,
            type = "gem",
            price = price,
            purchases = new List<PurchaseClass> { new PurchaseClass { type = CurrencyType.Gem, amount = gems, info = "" } },
            texts = new List<TextClass> { new TextClass { tag = "guid", key = id } },
        };
    }

    static Currency NewCurrency(string name, CurrencyType type)
    {
        var currency = ScriptableObject.CreateInstance<Currency>();
        SetField(currency, "_name", name);
        SetField(currency, "type", type);
        return currency;
    }

    public static void SetRemoteObject<T>(RemoteConfigData<T> data, T value)
    {
        typeof(RemoteConfigData<T>).GetField("remoteObject", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data, value);
    }

    /// <summary>
    /// Sets a serialized field, private ones of base classes too, as Unity's loader does.
    /// </summary>
    public static void SetField(object target, string name, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>
    /// Unity reloads the scripts' static state at each start of play; the toolkit keeps its state
    /// in statics, so a fresh start in the same process clears them the same way.
    /// </summary>
    public static void ResetToolkit()
    {
        SetStatic(typeof(MonetizationToolsManager), "_instance", null);
        SetStatic(typeof(MonetizationToolsManager), "settings", null);
        SetStatic(typeof(MonetizationToolsManager), "initStarted", false);
        SetStatic(typeof(MonetizationToolsManager), "applicationIsQuitting", false);
        SetStatic(typeof(MonetizationToolsManager), "<Initialized>k__BackingField", false);
        SetStatic(typeof(MTSingleton<MonetizationTools.Firebase>), "_instance", null);
        SetStatic(typeof(MTSingleton<Shopping>), "_instance", null);
        SetStatic(typeof(ShoppingManager), "shoppingItem", null);
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }
}
