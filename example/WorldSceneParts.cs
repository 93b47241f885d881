using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: the World scene's parts of the map, the level result, boosters, energy, the shop, offers, ads, the
/// update prompt, events and extra jobs, as its scene file holds them, and the data they read.
/// </summary>
public static class WorldSceneParts
{
    private static readonly string[] shopBoosters = { "noBurnBooster", "puddingBooster", "cupcakeBooster", "doubleProfitBooster", "instantCookBooster", "waiterBooster" };

    /// <summary>The boosters' names and descriptions, the fail menu's prices, the energy notices and the 40 event levels.</summary>
    public static void MakeData()
    {
        foreach (string name in shopBoosters.Concat(new[] { "addTimeBooster", "addCustomersBooster", "secondChanceBooster" }))
        {
            Booster booster = (Booster)GameAssets.Get(typeof(Booster), name);
            Wiring.With(booster, "localizedBoosterName", new LocalizedString("Boosters/" + booster.Type),
                "localizedBoosterDescription", new LocalizedString("Boosters/" + booster.Type + "_Description"));
        }
        Wiring.Set(GameAssets.Get<FailBoosters_Remote>(), "remoteObject", new FailBoosters_RemoteData { secondChance = 10, addCustomers = 6, addTime = 6 });
        Wiring.With(GameAssets.Get<Energy>(), "fullEnergyNotice", new LocalizedString("UI/FullEnergy"),
            "unlimitedEnergyNotice", new LocalizedString("UI/UnlimitedEnergyNotice"), "refillEnergyNotice", new LocalizedString("UI/RefillEnergy"));
        // The event map goes on to its 40th level with the same two levels again.
        for (int i = KitchenScene.EventLevels.Levels.Count; i < 40; i++)
        {
            KitchenScene.EventLevels.Levels.Add(KitchenScene.EventLevels.Levels[i % 2]);
        }
    }

    /// <summary>The level window's targets: the goal's text with its amount, and the limits.</summary>
    public static void Map(Transform canvas)
    {
        LevelWindow_TargetsManager targets = Wiring.Make<LevelWindow_TargetsManager>(canvas.GetComponentInChildren<LevelWindow>(true).transform, "Targets");
        GameObject goal = KitchenScene.LocalizedText(targets.transform, "Goal", "");
        Wiring.With(targets, "goalText", goal.GetComponent<Localize>(), "goalAmountLocalizationParamsManager", goal.GetComponent<LocalizationParamsManager>(),
            "coinText", new LocalizedString("UI/Goal_Coins"), "dishText", new LocalizedString("UI/Goal_Dishes"), "likeText", new LocalizedString("UI/Goal_Likes"),
            "noBurnText", new LocalizedString("UI/NoBurn"), "noTrashText", new LocalizedString("UI/NoTrash"), "noUnhappyCustomerText", new LocalizedString("UI/NoUnhappyCustomer"));
    }

    /// <summary>The report of a player who reached the last level.</summary>
    public static void LevelResult(Transform canvas)
    {
        Wiring.Set(Wiring.Make<GameFinishedAnalytic>(canvas), "totalLevelCount", KitchenScene.Levels.Levels.Count);
    }

    /// <summary>The level window's booster buttons.</summary>
    public static void Boosters(Transform canvas)
    {
        foreach (LevelWindow_Booster booster in canvas.GetComponentInChildren<LevelWindow>(true).GetComponentsInChildren<LevelWindow_Booster>(true))
        {
            KitchenScene.OnTap(booster.transform, "Button", booster.OnClick);
        }
    }

    /// <summary>The booster windows, with their buttons and texts.</summary>
    private static void BoosterWindows(Transform canvas)
    {
        WorldScene.Window(canvas, "OpenDescriptionWindowEvent", typeof(BoosterDescriptionWindow));
        WorldScene.Window(canvas, "OpenPurchaseWindowEvent", typeof(BoosterPurchaseWindow));
        WorldScene.Window(canvas, "OpenLockedWindowEvent", typeof(BoosterLockedWindow));
        BoosterPurchaseWindow purchase = canvas.GetComponentInChildren<BoosterPurchaseWindow>(true);
        KitchenScene.OnTap(purchase.transform, "Buy", purchase.Purchase);
        KitchenScene.OnTap(purchase.transform, "GemBar", purchase.OnGemBarClicked);
        BoosterLockedWindow locked = canvas.GetComponentInChildren<BoosterLockedWindow>(true);
        Wiring.Set(locked, "localizationParamsManager", KitchenScene.LocalizedText(locked.transform, "Description", "UI/UnlocksAtLevel").GetComponent<LocalizationParamsManager>());
        foreach (Component window in new Component[] { purchase, locked, canvas.GetComponentInChildren<BoosterDescriptionWindow>(true) })
        {
            WorldScene.CloseButton(window.gameObject, "Close");
        }
    }

    /// <summary>The energy bar's button, the energy window's buttons and time text, and the answer to its close event.</summary>
    public static void Energy(Transform canvas)
    {
        Energy energy = GameAssets.Get<Energy>();
        WorldScene.EventButton(canvas.Find("TopBar").GetComponentInChildren<EnergyBar>().transform, "button", "OpenEnergyWindowEvent");
        EnergyWindow window = canvas.GetComponentInChildren<EnergyWindow>(true);
        KitchenScene.OnTap(window.transform, "Refill", energy.Refill);
        KitchenScene.OnTap(window.transform, "Unlimited", energy.BuyUnlimitedEnergy);
        WorldScene.CloseButton(window.gameObject, "Close");
        GameObject time = KitchenScene.LocalizedText(window.transform, "Time", "UI/EnergyTime");
        Wiring.With(window, "timeText", time.GetComponent<TMPro.TextMeshProUGUI>(), "localizationParamsManager", time.GetComponent<LocalizationParamsManager>());
        WorldScene.Listener(window.transform.parent, "CloseEnergyWindow", window.transform.parent.GetComponent<WindowController>().CloseWindow);
    }

    /// <summary>
    /// The store's windows, which the World scene and the kitchens hold alike: the shop (shop type 0), its tabs and pages
    /// of bundles over the catalogue with the daily bonus days, boosters with their buttons, and gem packs made from their
    /// prefab; the panel shop (shop type 1) with the same pages; the booster windows; the low gem offer; and the notice
    /// window, which tells of a purchase.
    /// </summary>
    public static void Shop(Transform canvas)
    {
        ShopWindow shop = WorldScene.Window(canvas, "OpenShopEvent", typeof(ShopWindow)).GetComponent<ShopWindow>();
        GameObject[] pages = Enum.GetNames(typeof(ShopOpener.ShopPage)).Select(name => Wiring.Make(name, shop.transform)).ToArray();
        Wiring.With(shop, "pages", pages, "tabs", pages.Select(page => Wiring.Make<Button>(shop.transform, page.name + " tab").transform).ToArray());
        UnityAction[] goToPage = { shop.GoBundlesPage, shop.GoBoostersPage, shop.GoGemsPage };
        for (int i = 0; i < pages.Length; i++)
        {
            UnityEventTools.AddPersistentListener(shop.transform.Find(pages[i].name + " tab").GetComponent<Button>().onClick, goToPage[i]);
        }
        GameObject pack = EngineLoop.CreatePrefab("ShopGemPack");
        UnityEventTools.AddPersistentListener(pack.AddComponent<Button>().onClick, pack.AddComponent<ShopGemPack>().OnClick);
        Wiring.Fill(pack);
        GemPacks(pages[2].transform, pack.GetComponent<ShopGemPack>());
        ShopBundleManager bundles = Wiring.Make<ShopBundleManager>(pages[0].transform, "Bundles");
        Wiring.With(bundles, "specialBundlePrefab", Bundle<ShopBundle_Special>("SpecialBundle", 3), "normal5BundlePrefab", Bundle<ShopBundle>("Bundle5", 5),
            "normal7BundlePrefab", Bundle<ShopBundle>("Bundle7", 7), "bannerSprites", Art("banner"), "specialBannerSprites", Art("specialBanner"));
        BundleArt(bundles);
        DailyBonus days = Wiring.Make<DailyBonus>(pages[0].transform, "DailyBonus");
        DailyBonusItem[] items = Enumerable.Range(1, 7).Select(day => Wiring.Make<DailyBonusItem>(days.transform, "Day " + day)).ToArray();
        foreach (DailyBonusItem item in items)
        {
            Wiring.Set(item, "claimButton", KitchenScene.OnTap(item.transform, "Claim", item.ClaimReward));
        }
        Wiring.With(days, "dailyBonusItems", items, "currencies", new[] { GameAssets.Get<Currency>("coin"), GameAssets.Get<Currency>("gem") });
        ShopBoosters(pages[1].transform, shopBoosters);
        WorldScene.CloseButton(shop.gameObject, "Close");

        shopPanelController controller = Wiring.Make<shopPanelController>(canvas, "ShopPanelController");
        ShopPanel panel = Wiring.Make<ShopPanel>(controller.transform);
        panel.gameObject.SetActive(false);
        Animator animator = controller.gameObject.AddComponent<Animator>();
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Wiring.ClipEvent(animator, "ShopPanel_Close", "OnWindowClosed");
        Wiring.With(controller, "windowPanel", panel.gameObject, "animator", animator, "OpenWindowEvent", GameAssets.Get<GameEvent>("OpenShopEvent_Panel"));
        ShopOpener.ShopPage[] types = (ShopOpener.ShopPage[])Enum.GetValues(typeof(ShopOpener.ShopPage));
        UnityAction[] goTo = { panel.GoBundlesPage, panel.GoBoostersPage, panel.GoGemsPage };
        ShopTab[] tabs = types.Select(type => Wiring.Make(type + " tab", panel.transform, typeof(Button), typeof(ShopTab)).GetComponent<ShopTab>()).ToArray();
        ShopPage[] panelPages = types.Select(type => Wiring.Set(Wiring.Make<ShopPage>(panel.transform, type.ToString()), "type", type)).ToArray();
        for (int i = 0; i < types.Length; i++)
        {
            Wiring.With(tabs[i], "type", types[i], "image", tabs[i].GetComponent<Image>());
            UnityEventTools.AddPersistentListener(tabs[i].GetComponent<Button>().onClick, goTo[i]);
        }
        Wiring.With(panel, "shopTabs", tabs, "shopPages", panelPages);
        WorldScene.CloseButton(panel.gameObject, "Close");
        ShopBundleManagerBase packs = Wiring.Make<ShopBundleManagerBase>(panelPages[0].transform, "Bundles");
        Wiring.With(packs, "specialBundlePrefab", Bundle<ShopBundlePack_Special>("SpecialPack", 3), "normal5BundlePrefab", Bundle<ShopBundleBase>("Pack5", 5),
            "normal7BundlePrefab", Bundle<ShopBundleBase>("Pack7", 7));
        BundleArt(packs);
        ShopBoosters(panelPages[1].transform, shopBoosters);
        GemPacks(panelPages[2].transform, pack.GetComponent<ShopGemPack>());

        foreach (ShopBooster item in canvas.GetComponentsInChildren<ShopBooster>(true))
        {
            KitchenScene.OnTap(item.transform, "Buy", item.BuyBooster);
            KitchenScene.OnTap(item.transform, "Info", item.OpenBoosterWindow);
            Wiring.With(item, "freePurchaseButton", KitchenScene.OnTap(item.transform, "Free", item.BuyFreeBooster).gameObject,
                "ownedCountLocalParams", KitchenScene.LocalizedText(item.transform, "Owned", "UI/OwnedCount").GetComponent<LocalizationParamsManager>());
        }
        BoosterWindows(canvas);
        Offers(canvas);
        WorldScene.CloseButton(WorldScene.Window(canvas, "OpenNoticeWindowEvent", typeof(NoticeWindow)), "Ok");
    }

    private static void GemPacks(Transform page, ShopGemPack prefab)
    {
        ShopGemPackManager gems = Wiring.Make<ShopGemPackManager>(page, "GemPacks");
        Wiring.With(gems, "shopGemPackPrefab", prefab, "scrollRect", gems.gameObject.AddComponent<ScrollRect>(), "guidSprites", Art("guid"));
    }

    private static void ShopBoosters(Transform page, System.Collections.Generic.IEnumerable<string> boosters)
    {
        foreach (string name in boosters)
        {
            Wiring.Set(Wiring.Make<ShopBooster>(page, name), "booster", GameAssets.Get(typeof(Booster), name));
        }
    }

    /// <summary>A bundle's prefab: its buy button, its lines of items and, for a special one, its unlimited energy text.</summary>
    private static T Bundle<T>(string name, int lines) where T : ShopBundleBase
    {
        GameObject prefab = EngineLoop.CreatePrefab(name);
        T bundle = prefab.AddComponent<T>();
        KitchenScene.OnTap(prefab.transform, "Buy", bundle.OnClick);
        Wiring.Set(bundle, "bundleItems", Enumerable.Range(1, lines).Select(i => Wiring.Make<BundleItem>(prefab.transform, "Item " + i)).ToArray());
        if (bundle is ShopBundle_Special || bundle is ShopBundlePack_Special)
        {
            Wiring.Set(bundle, "unlimitedEnergyLocalParams", KitchenScene.LocalizedText(prefab.transform, "UnlimitedEnergy", "UI/UnlimitedEnergyHours").GetComponent<LocalizationParamsManager>());
        }
        Wiring.Fill(prefab);
        return bundle;
    }

    private static void BundleArt(ShopBundleManagerBase manager)
    {
        Wiring.With(manager, "normalSprites", Art("bundle"), "specialSprites", Art("specialBundle"), "guidSprites", Art("guid"));
    }

    /// <summary>Two placeholder sprites of the name, 0 and 1 (off and on, normal and special).</summary>
    public static Sprite[] Art(string name)
    {
        return new[] { (Sprite)GameAssets.Placeholder(typeof(Sprite), name + "0"), (Sprite)GameAssets.Placeholder(typeof(Sprite), name + "1") };
    }

    /// <summary>The special bundle's window that a purchase short of gems opens when the remote says so, with its buttons and texts.</summary>
    private static void Offers(Transform canvas)
    {
        DefaultSpecialOfferWindow window = WorldScene.Window(canvas, "OnLowGem", typeof(DefaultSpecialOfferWindow)).GetComponent<DefaultSpecialOfferWindow>();
        KitchenScene.OnTap(window.transform, "Buy", window.OnClick);
        WorldScene.CloseButton(window.gameObject, "Close");
        Wiring.With(window, "unlimitedEnergyLocalParams", KitchenScene.LocalizedText(window.transform, "UnlimitedEnergy", "UI/UnlimitedEnergyHours").GetComponent<LocalizationParamsManager>(),
            "boostersCountsLocalParams", KitchenScene.LocalizedText(window.transform, "Boosters", "UI/BoostersCount").GetComponent<LocalizationParamsManager>());
    }

    /// <summary>The watch buttons of the ad window and the energy window.</summary>
    public static void Ads(Transform canvas)
    {
        AdWindow adWindow = canvas.GetComponentInChildren<AdWindow>(true);
        KitchenScene.OnTap(adWindow.transform, "Watch", adWindow.ShowAd);
        WorldScene.CloseButton(adWindow.gameObject, "Close");
        EnergyWindow energyWindow = canvas.GetComponentInChildren<EnergyWindow>(true);
        Wiring.Set(energyWindow, "energyAdButton", KitchenScene.OnTap(energyWindow.transform, "Ad", energyWindow.ShowAd).gameObject);
    }

    /// <summary>The update prompts: the required one's button and the optional one's.</summary>
    public static void UpdatePrompts(Transform canvas)
    {
        UpdateMenu menu = canvas.GetComponentInChildren<UpdateMenu>();
        menu.updateMain_menu = Wiring.Make("UpdateMain", menu.transform);
        KitchenScene.OnTap(menu.updateMain_menu.transform, "Update", menu.Button_Update);
        menu.updateMini_Btn = KitchenScene.OnTap(menu.transform, "UpdateMini", menu.Button_Update).gameObject;
    }

    /// <summary>
    /// The new restaurant's window, which shows the restaurant, and whose button takes its rewards, closes it and goes on
    /// to the next level.
    /// </summary>
    public static void Events(Transform canvas)
    {
        GameObject window = WorldScene.Window(canvas, "OpenNewRestaurantWindowEvent", typeof(NewRestaurantWindow));
        Button collect = KitchenScene.OnTap(window.transform, "Collect", GameAssets.Get<NewRestaurantWindowManager>().GetRewards);
        UnityEventTools.AddPersistentListener(collect.onClick, window.transform.parent.GetComponent<WindowController>().CloseWindow);
        UnityEventTools.AddPersistentListener(collect.onClick, GameAssets.Get<GameEvent>("OnNewRestaurantUnlocked").Raise);
    }

    /// <summary>
    /// The extra jobs' parts: the job finder, whose Find goes to the kitchen's extra job, and the map's Play button, which
    /// finds a level to play (the map tutorials hold it).
    /// </summary>
    public static void ExtraJobs(Transform canvas)
    {
        GameObject jobFinder = WorldScene.Window(canvas, "FindJobWindowEvent", typeof(Image));
        jobFinder.name = "JobFinderWindow";
        Button find = WorldScene.CloseButton(jobFinder, "Find");
        UnityEventTools.AddPersistentListener(find.onClick, GameAssets.Get<GameEvent>("FindExtraJobEvent").Raise);
        KitchenScene.LocalizedText(find.transform, "Text", "UI/Find");
        WorldScene.CloseButton(jobFinder, "Close");
        Wiring.Set(canvas.GetComponentInChildren<MapTutorialManager>(), "playButton", WorldScene.EventButton(canvas, "PlayButton", "FindAnyLevelEvent"));
    }
}
