/*
 * Builds the World scene under a single Canvas: the scrolling map with its level buttons and
 * restaurants (hidden behind the event map in an event world), the top bar, and many windows made
 * by Window. Window, Controller and CloseButton all rely on one layout: a window's components sit
 * on an inactive panel whose parent carries its WindowController. Manager and button objects are
 * then made one per type, named after the type, and later steps find them by that name or by
 * GetComponentInChildren. The helper groups therefore have to run after those objects exist, and
 * the final Fill covers the whole canvas last.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the World scene (the map of levels, the top bar, the windows and the menu buttons) with the
/// game's components, as its scene file would. Each window is a WindowController over an inactive panel, opened by its
/// GameEvent, with the close animation's event that hides it.
/// </summary>
public static class WorldScene
{
    /// <summary>
    /// Sizes both the buttons array and the loop, so changing it changes how many "Level n" buttons
    /// the map gets.
    /// </summary>
    public const int LevelButtons = 25;

    public static void Build()
    {
        Transform canvas = Wiring.Make("World", null, typeof(Canvas)).transform;

        // All five components share the Map object, so every GetComponent on map below reaches the
        // same object; only the scrolled content is a child.
        Transform map = Wiring.Make("Map", canvas, typeof(BetterScrollRect), typeof(LevelButtonsManager), typeof(ScrollManager), typeof(LevelFinder), typeof(LevelUnlockerUI)).transform;
        map.GetComponent<BetterScrollRect>().content = Wiring.Make("Content", map).GetComponent<RectTransform>();
        LevelButton[] buttons = new LevelButton[LevelButtons];
        for (int i = 0; i < LevelButtons; i++)
        {
            // Each level button gets a child Button stored in its "button" field, whose click
            // calls that same LevelButton's OnClick.
            buttons[i] = Wiring.Make<LevelButton>(map, "Level " + (i + 1));
            Button button = Wiring.Make<Button>(buttons[i].transform, "button");
            Wiring.Set(buttons[i], "button", button);
            UnityEngine.Events.UnityEventTools.AddPersistentListener(button.onClick, buttons[i].OnClick);
            Wiring.Set(buttons[i], "stars", new[] { new GameObject("star 1"), new GameObject("star 2"), new GameObject("star 3") });
        }
        Wiring.Set(map.GetComponent<LevelButtonsManager>(), "levelButtons", buttons);
        // AnimationCurve.Constant gives a flat curve, so the speed reads 1000 anywhere from 0 to
        // 1, whatever the input.
        Wiring.Set(map.GetComponent<ScrollManager>(), "speed", AnimationCurve.Constant(0f, 1f, 1000f));
        // Likewise flat: each evaluation between 0 and 1 gives 0.1.
        Wiring.Set(map.GetComponent<ScrollManager>(), "scrollTimePerDistance", AnimationCurve.Constant(0f, 1f, 0.1f));
        // Restaurants are added before the event-world check, so the map holds them in both cases.
        TutorialAndEventParts.Restaurants(map);
        // In an event world the event map goes on the canvas and the ordinary map is deactivated;
        // its buttons are still built and registered.
        if (GameAssets.Get<CurrentWorld>().IsEventWorld)
        {
            TutorialAndEventParts.EventMap(canvas);
            map.gameObject.SetActive(false);
        }

        Transform topBar = Wiring.Make("TopBar", canvas).transform;
        // Both currency bars get the same linear curve, rising from 0 to 1 over one unit; the
        // "Coins" and "Gems" names are found again later by the flying currencies.
        Wiring.With(Wiring.Make<TopBarElement>(topBar, "Coins"), "currency", GameAssets.Get<Currency>("coin"), "animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Wiring.With(Wiring.Make<TopBarElement>(topBar, "Gems"), "currency", GameAssets.Get<Currency>("gem"), "animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Wiring.Make<EnergyBar>(topBar);

        // Window returns the panel, so LevelWindow is on levelWindow itself and its controller is
        // levelWindow.transform.parent.
        GameObject levelWindow = Window(canvas, "OpenLevelWindowEvent", typeof(LevelWindow));
        Transform boosters = Wiring.Make("Boosters", levelWindow.transform, typeof(LevelWindow_BoostersManager)).transform;
        // Each booster's name serves as both its object name and the ToggleableBooster asset key.
        Wiring.Set(boosters.GetComponent<LevelWindow_BoostersManager>(), "boosters", new[]
        {
            LevelWindowBooster(boosters, "noBurnBooster"), LevelWindowBooster(boosters, "doubleProfitBooster"),
            LevelWindowBooster(boosters, "instantCookBooster"), LevelWindowBooster(boosters, "waiterBooster")
        });
        Transform stars = Wiring.Make("Stars", levelWindow.transform, typeof(LevelWindow_StarsManager)).transform;
        Wiring.Set(stars.GetComponent<LevelWindow_StarsManager>(), "stars", new[] { Wiring.Make<LevelWindow_Star>(stars), Wiring.Make<LevelWindow_Star>(stars), Wiring.Make<LevelWindow_Star>(stars) });
        // The "Play" child name is what Program and the level 4 map tutorial look up with Find.
        Button play = Wiring.Make<Button>(levelWindow.transform, "Play");
        UnityEngine.Events.UnityEventTools.AddPersistentListener(play.onClick, levelWindow.GetComponent<LevelWindow>().LaunchLevel);
        // KitchenScene.OnTap makes the "Upgrade" child with a click that calls the window's
        // LoadUpgradeScene.
        KitchenScene.OnTap(levelWindow.transform, "Upgrade", levelWindow.GetComponent<LevelWindow>().LoadUpgradeScene);
        CloseButton(levelWindow, "Close");
        // The window also opens on the level that the level finder scrolled to.
        Listener(levelWindow.transform.parent, "OnLevelFound", levelWindow.transform.parent.GetComponent<WindowController>().OpenWindow);

        Window(canvas, "OpenEnergyWindowEvent", typeof(EnergyWindow));
        WorldSceneParts.Shop(canvas);
        Window(canvas, "OpenAdWindowEvent", typeof(AdWindow));
        Window(canvas, "OpenCollectingWindowEvent", typeof(CupcakeCollectingWindow));
        CloseButton(Window(canvas, "OpenRestaurantWindowEvent", typeof(RestaurantWindow)), "Close");
        GameObject worlds = Window(canvas, "OpenNewWindowEvent", typeof(WorldsWindow));
        // The world item prefab carries an Image and a WorldItem; its "enterButton" child is
        // stored as a GameObject and calls the item's OnClick.
        WorldItem worldItem = EngineLoop.CreatePrefab("WorldItem").AddComponent<Image>().gameObject.AddComponent<WorldItem>();
        Button enter = Wiring.Make<Button>(worldItem.transform, "enterButton");
        Wiring.Set(worldItem, "enterButton", enter.gameObject);
        UnityEngine.Events.UnityEventTools.AddPersistentListener(enter.onClick, worldItem.OnClick);
        Wiring.Fill(worldItem.gameObject);
        Wiring.With(worlds.GetComponent<WorldsWindow>(), "worldItemPrefab", worldItem, "worldItemParent", Wiring.Make("Worlds", worlds.transform).transform);
        WorldButton worldButton = Wiring.Make<WorldButton>(canvas);
        // Program taps this "button" child for a new player; it calls GoNextWorld.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(worldButton.transform, "button").onClick, worldButton.GoNextWorld);
        CloseButton(worlds, "Close");
        // The reward window's Collect shows the ad's reward (the top bar, the flying currency), then closes the window.
        RewardWindow reward = Window(canvas, "OpenRewardWindowEvent", typeof(RewardWindow)).GetComponent<RewardWindow>();
        // CloseWindow is added after EarnRewardUI on the same onClick, so the reward is shown
        // before the window closes.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(KitchenScene.OnTap(reward.transform, "Collect", reward.EarnRewardUI).onClick, Controller(reward).CloseWindow);
        CloseButton(Window(canvas, "OpenSpecialOfferWindowEvent", typeof(SpecialOfferWindow)), "Close");
        Window(canvas, "OpenCharacterOfferWindow", typeof(CharacterOfferMenu));
        CloseButton(Window(canvas, "settingsWindowEvent", typeof(SettingWindow_Manager)), "Close");
        Window(canvas, "OpenDailyBonusWindowEvent", typeof(DailyBonusWindow));
        // Wiring.Set returns the component it set, so .gameObject is the achievement panel again
        // and CloseButton attaches to it.
        CloseButton(Wiring.Set(Window(canvas, "OpenAchievementWindowEvent", typeof(AchievementWindow)).GetComponent<AchievementWindow>(), "achievementItemPrefab", AchievementItemPrefab()).gameObject, "Close");
        Window(canvas, "achievementUnlockedPopupEvent", typeof(AchievementUnlockedPopup));
        RateUs rateUs = Window(canvas, "OpenRateUsWindowEvent", typeof(RateUs)).GetComponent<RateUs>();
        // starNum is 1-based: i = 0 gives "Star 1" with starNum 1, and i = 4 gives "Star 5" with
        // starNum 5.
        rateUs.starImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            rateUs.starImages[i] = Wiring.Make("Star " + (i + 1), rateUs.transform, typeof(Image), typeof(RateUsStar)).GetComponent<Image>();
            Wiring.With(rateUs.starImages[i].GetComponent<RateUsStar>(), "rateUs_script", rateUs, "starNum", i + 1);
        }
        KitchenScene.OnTap(rateUs.transform, "Submit", rateUs.Btn_Submit);
        // AddBoolPersistentListener fixes the argument, so "Later" calls RateUs_ActiveMenu(false).
        UnityEngine.Events.UnityEventTools.AddBoolPersistentListener(Wiring.Make<Button>(rateUs.transform, "Later").onClick, rateUs.RateUs_ActiveMenu, false);
        // This object is made under the controller rather than the inactive panel.
        rateUs.rateUs_Store_script = Wiring.Make<RateUs_Store>(rateUs.transform.parent);
        GameObject chestWindow = Window(canvas, "OpenChestWindowEvent", typeof(ChestWindow));
        Button open = Wiring.Make<Button>(chestWindow.transform, "Open");
        Wiring.Set(chestWindow.GetComponent<ChestWindow>(), "button", open);
        UnityEngine.Events.UnityEventTools.AddPersistentListener(open.onClick, chestWindow.GetComponent<ChestWindow>().OnClick);
        // OnChestOpenedEvent closes this window and, through the ChestRewardWindow made below,
        // opens the reward window as well.
        Listener(chestWindow.transform.parent, "OnChestOpenedEvent", chestWindow.transform.parent.GetComponent<WindowController>().CloseWindow);
        CloseButton(Window(canvas, "OpenCupcakeWindowEvent", typeof(CupcakeWindow)), "Close");
        Window(canvas, "OpenTaskRewardWindowEvent", typeof(TaskRewardWindow));
        // The reward window opens on the same event that closes the chest window, and its
        // "Collect" button closes it.
        CloseButton(Window(canvas, "OnChestOpenedEvent", typeof(ChestRewardWindow)), "Collect");

        // Each type gets its own child named by type.Name, and later code relies on those names:
        // canvas.Find("ChestButton"), "ShopButton", "GemAdButtonController",
        // "CupcakeButtonController" and "AchievementButtonController".
        foreach (Type type in new[]
        {
            typeof(AdRewardInitializer), typeof(AllWindowsManager), typeof(AllForegroundManager),
            typeof(AllOtherManager), typeof(BackButton), typeof(FlyingCurrenciesController), typeof(TutorialProvider), typeof(MapTutorialManager),
            typeof(ShopButton), typeof(DailyBonusButtonController), typeof(DailyTaskController), typeof(AchievementButtonController),
            typeof(ChestButton), typeof(ChestWindowController), typeof(CupcakeButtonController), typeof(SettingsButton), typeof(EventButton),
            typeof(SpecialOfferButton), typeof(GemAdButtonController), typeof(AdWindowController), typeof(OfferManager),
            typeof(CharacterOfferBtn), typeof(UpdateMenu), typeof(GameTimer), typeof(BannerAd), typeof(BGMPlayer),
            typeof(WorldItemInfoListProvider)
        })
        {
            Wiring.Make(type.Name, canvas, type);
        }
        // The world list comes from the remote reference keyed "worlds".
        Wiring.Set(canvas.GetComponentInChildren<WorldItemInfoListProvider>(true), "worldItemInfoList_Remote_Ref", new AssetReferenceWorldItemInfoList("worlds"));

        // The chest button's child raises OpenChestWindowEvent, the open event of the chest window
        // built above.
        EventButton(canvas.Find("ChestButton"), "button", "OpenChestWindowEvent");

        // Has to follow the windows and typed objects, since the map tutorials look up the
        // TutorialProvider, MapTutorialManager, LevelWindow's Play and EventButton.
        TutorialAndEventParts.MapTutorials(canvas);

        // The parts that outlive the scene are root objects, as DontDestroyOnLoad needs.
        if (UnityEngine.Object.FindObjectOfType<AchievementListProvider>() == null)
        {
            // The FindObjectOfType check keeps a single provider when the scene is built again, as
            // one made by an earlier build is still present.
            AchievementListProvider achievements = Wiring.Make<AchievementListProvider>(null);
            Wiring.Set(achievements, "achievementList_Remote_Ref", new AssetReferenceAchievementList("achievements"));
            Wiring.Fill(achievements.gameObject);
        }
        Transform achievementButtonController = canvas.Find("AchievementButtonController");
        GameObject achievementButton = Wiring.Make("AchievementButton", achievementButtonController, typeof(AchievementButton));
        // The controller receives the button object, while the button's own click calls
        // AchievementButton.OnClick.
        Wiring.Set(achievementButtonController.GetComponent<AchievementButtonController>(), "achievementButton", achievementButton);
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(achievementButton.transform, "button").onClick, achievementButton.GetComponent<AchievementButton>().OnClick);
        Wiring.Fill(achievementButton);
        if (UnityEngine.Object.FindObjectOfType<LocalNotificationManager>() == null)
        {
            // Same guard as the achievement provider: a notification manager is made only when
            // none exists, with channel name "Cooking".
            Wiring.Fill(Wiring.Set(Wiring.Make<LocalNotificationManager>(null), "channelName", "Cooking").gameObject);
        }
        // These helpers find objects by name and type, so they have to run after the windows, the
        // top bar and the typed objects above.
        ShopAdsAndDailyParts(canvas);
        MenuParts(canvas);
        DailyAndMenuParts.DailyBonus(canvas);
        DailyAndMenuParts.DailyTasks(canvas);
        DailyAndMenuParts.Chest(canvas);
        DailyAndMenuParts.CupcakeCollecting(canvas);
        DailyAndMenuParts.MusicAndExit(canvas);
        WorldSceneParts.Map(canvas);
        WorldSceneParts.LevelResult(canvas);
        WorldSceneParts.Boosters(canvas);
        WorldSceneParts.Energy(canvas);
        WorldSceneParts.Ads(canvas);
        WorldSceneParts.UpdatePrompts(canvas);
        WorldSceneParts.Events(canvas);
        WorldSceneParts.ExtraJobs(canvas);
        RecoverPurchasesAndBanner(canvas);
        // A last Fill over the whole canvas, after every part has been added.
        Wiring.Fill(canvas.gameObject);
    }

    /// <summary>
    /// The settings window's recover purchases part (the last payment code, and its button that checks the store again on the
    /// settings' shopping engine); the banner on the Tapsell engine, its zone and the engine's native banner prefab.
    /// </summary>
    private static void RecoverPurchasesAndBanner(Transform canvas)
    {
        // The settings panel is inactive, so the lookup passes true to include inactive children.
        SettingsWindow_RecoverPurchases recover = Wiring.Make<SettingsWindow_RecoverPurchases>(canvas.GetComponentInChildren<SettingWindow_Manager>(true).transform, "RecoverPurchases");
        Wiring.Set(recover, "shoppingEngine", GameAssets.Get<MonetizationSettings>().shoppingEngine);
        KitchenScene.OnTap(recover.transform, "Recover", recover.OnRecoverBtn);
        TapsellEngine tapsell = GameAssets.Get<TapsellEngine>();
        // A banner prefab is made only when the Tapsell asset has none yet, so building the scene
        // again keeps one already set.
        if (Wiring.Get<TapsellNativeBannerPrefab>(tapsell, "tapsellNativeBannerPrefab") == null)
        {
            GameObject banner = EngineLoop.CreatePrefab("TapsellNativeBanner");
            Wiring.Set(tapsell, "tapsellNativeBannerPrefab", banner.AddComponent<TapsellNativeBannerPrefab>());
            Wiring.Fill(banner);
        }
        // The banner uses the Tapsell engine with zone "tapsell_banner".
        Wiring.With(canvas.GetComponentInChildren<BannerAd>(), "adEngine", tapsell, "zoneId", "tapsell_banner");
    }

    /// <summary>
    /// The shop button, the ad button's video and its listener, the daily bonus days, the daily task window and buttons,
    /// and the special offer's manager; windows' own controllers.
    /// </summary>
    private static void ShopAdsAndDailyParts(Transform canvas)
    {
        // The ShopButton object comes from the typed list; its new "button" child calls
        // ShopButton.OnClick.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(canvas.Find("ShopButton"), "button").onClick, canvas.GetComponentInChildren<ShopButton>().OnClick);

        // Earned currencies fly from their prefab, an image, to their bar of the top bar.
        GameObject flying = EngineLoop.CreatePrefab("FlyingCurrency");
        flying.AddComponent<Image>();
        // The fly targets are found by the names given earlier: "Gems" and "Coins" under "TopBar",
        // the energy bar there, and "ShopButton".
        Wiring.With(canvas.GetComponentInChildren<FlyingCurrenciesController>(), "flyingObjectPrefab", flying.AddComponent<FlyingObject>(),
            "gemBarTransform", canvas.Find("TopBar").Find("Gems"), "coinBarTransform", canvas.Find("TopBar").Find("Coins"),
            "energyBarTransform", canvas.Find("TopBar").GetComponentInChildren<EnergyBar>().transform, "shopButtonTransform", canvas.Find("ShopButton"));

        // The video ad uses zone "video"; the AdEventListener on the same object is linked back to
        // it, and its VideoCallback is added to showEvent.
        VideoAd video = Wiring.Make<VideoAd>(canvas, "VideoAd");
        video.zoneId = "video";
        UnityEngine.Events.UnityEventTools.AddPersistentListener(video.showEvent, Wiring.Set(video.gameObject.AddComponent<AdEventListener>(), "videoAd", video).VideoCallback);
        AdReward gemAd = GameAssets.Get<AdReward>("gemAd");
        // The same gemAd reward goes to both the button and its controller, and the controller
        // also receives the button's object.
        GemAdButton gemAdButton = Wiring.Set(Wiring.Make<GemAdButton>(canvas.Find("GemAdButtonController"), "button"), "adReward", gemAd);
        Wiring.With(canvas.GetComponentInChildren<GemAdButtonController>(), "button", gemAdButton.gameObject, "adReward", gemAd);
        // The Button is added to the GemAdButton's own object, not to a child.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(gemAdButton.gameObject.AddComponent<Button>().onClick, gemAdButton.OnClick);
        EnergyWindow energyWindow = canvas.GetComponentInChildren<EnergyWindow>(true);
        // Controller resolves to the panel's parent, made by Window for this window earlier in
        // Build.
        Wiring.With(energyWindow, "windowController", Controller(energyWindow), "adReward", GameAssets.Get<AdReward>("energyAd"));
        Wiring.Set(canvas.GetComponentInChildren<AdWindow>(true), "windowController", Controller(canvas.GetComponentInChildren<AdWindow>(true)));

        DailyBonusWindow bonusWindow = canvas.GetComponentInChildren<DailyBonusWindow>(true);
        DailyBonusBase days = Wiring.Make<DailyBonusBase>(bonusWindow.transform, "Days");
        // Enumerable.Range(1, 7) gives 1 to 7, so the days are "Day 1" to "Day 7" in that order.
        Wiring.With(days, "windowController", Controller(bonusWindow), "currencies", new[] { GameAssets.Get<Currency>("coin"), GameAssets.Get<Currency>("gem") },
            "dailyBonusItems", Enumerable.Range(1, 7).Select(day => Wiring.Make<DailyBonusItemBase>(days.transform, "Day " + day)).ToArray());
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(bonusWindow.transform, "Claim").onClick, days.OnClick);
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(bonusWindow.transform, "Ad").onClick, bonusWindow.ShowAd);

        // The task window is made here rather than in Build's window list; it stores its
        // controller in a public field.
        TaskWindowReward taskWindow = Window(canvas, "openTaskWindowEvent", typeof(TaskWindowReward)).GetComponent<TaskWindowReward>();
        taskWindow.windowController = Controller(taskWindow);
        Transform tasks = Wiring.Make("Tasks", taskWindow.transform).transform;
        foreach (DailyTask task in GameAssets.Get<DailyTaskManager>().dailyTasks)
        {
            // Each daily task gets one item named from its index, for example "Task 3" for index
            // 3.
            Wiring.Make<DailyTaskItem>(tasks, "Task " + task.index).task = task;
        }
        Wiring.Make<DailyTaskButton>(canvas);

        // The offer's button waits hidden for the manager, which shows it when an offer runs; the window shows the offer's
        // items in a container made from its prefab. Their timer and "off" texts sit in groups of their own.
        SpecialOfferButton offerButton = canvas.GetComponentInChildren<SpecialOfferButton>();
        SpecialOfferWindow offerWindow = canvas.GetComponentInChildren<SpecialOfferWindow>(true);
        // The button and the window, both treated as SpecialOfferUI, each get their own "Timer"
        // and "Off" texts.
        foreach (SpecialOfferUI ui in new SpecialOfferUI[] { offerButton, offerWindow })
        {
            Wiring.With(ui, "timeText", Wiring.Make<TMPro.TextMeshProUGUI>(Wiring.Make("Timer", ui.transform).transform),
                "offText", Wiring.Make<TMPro.TextMeshProUGUI>(Wiring.Make("Off", ui.transform).transform));
        }
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(offerButton.transform, "button").onClick, offerButton.OnClick);
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Make<Button>(offerWindow.transform, "Buy").onClick, offerWindow.OnClick);
        GameObject container = EngineLoop.CreatePrefab("SpecialContainer");
        // The special container prefab holds a single bundle item.
        Wiring.Set(container.AddComponent<SpecialContainer>(), "specialItems", new System.Collections.Generic.List<BundleItem> { Wiring.Make<BundleItem>(container.transform, "Item") });
        Wiring.Fill(container);
        Wiring.Set(offerWindow, "specialContainers", new[] { container.GetComponent<SpecialContainer>() });
        // The button is hidden only after its children and listeners are set up.
        offerButton.gameObject.SetActive(false);
        CharacterOfferBtn characterOffer = canvas.GetComponentInChildren<CharacterOfferBtn>();
        KitchenScene.OnTap(characterOffer.transform, "button", characterOffer.Button_OpenMenu);
        CharacterOfferMenu characterMenu = canvas.GetComponentInChildren<CharacterOfferMenu>(true);
        KitchenScene.OnTap(characterMenu.transform, "Buy", characterMenu.Button_Buy);
        // Its Close closes it as a window (while it shows, as its animation plays only then), then as the menu.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(CloseButton(characterMenu.gameObject, "Close").onClick, characterMenu.Button_Close);
        // Its purchase closes it as a window too: the event comes before the menu hides.
        Listener(characterMenu.transform.parent, "CloseCharacterOfferButton", Controller(characterMenu).CloseWindow);
        // The manager gets the offer window's controller, not the window itself.
        SpecialOfferManager offers = Wiring.Make<SpecialOfferManager>(canvas);
        Wiring.With(offers, "specialOfferButton", canvas.GetComponentInChildren<SpecialOfferButton>(),
            "specialOfferWindow", Controller(offerWindow));
    }

    /// <summary>
    /// Only valid for components on a panel made by Window; for any other component the parent's
    /// GetComponent finds no WindowController.
    /// </summary>
    private static WindowController Controller(Component window)
    {
        return window.transform.parent.GetComponent<WindowController>();
    }

    /// <summary>The menu's cupcake button and the cupcake windows' buttons and texts.</summary>
    private static void MenuParts(Transform canvas)
    {
        // The cupcake window's Collect and Upgrade call methods on the MainMenuCupcake asset
        // itself.
        MainMenuCupcake cupcake = GameAssets.Get<MainMenuCupcake>();
        Transform cupcakeController = canvas.Find("CupcakeButtonController");
        CupcakeButton cupcakeButton = Wiring.Make<CupcakeButton>(cupcakeController);
        // The controller receives the button's object and the cupcake booster asset.
        Wiring.With(cupcakeController.GetComponent<CupcakeButtonController>(), "cupcakeButton", cupcakeButton.gameObject, "cupcake", GameAssets.Get<ConsumableBooster>("cupcakeBooster"));
        Wiring.Set(cupcakeButton, "collectLocalizedString", new I2.Loc.LocalizedString("UI/Collect"));
        EventButton(cupcakeButton.transform, "button", "OpenCupcakeWindowEvent");
        Wiring.Fill(cupcakeButton.gameObject);
        CupcakeWindow cupcakeWindow = canvas.GetComponentInChildren<CupcakeWindow>(true);
        // The returned collect Button also serves as the parent of its own localized text.
        Button collect = KitchenScene.OnTap(cupcakeWindow.transform, "Collect", cupcake.Collect);
        Wiring.With(cupcakeWindow, "collectButton", collect, "upgradeButton", KitchenScene.OnTap(cupcakeWindow.transform, "Upgrade", cupcake.UpgradeStorage),
            "countLocalizationParamsManager", KitchenScene.LocalizedText(cupcakeWindow.transform, "Count", "UI/CupcakeCount").GetComponent<I2.Loc.LocalizationParamsManager>(),
            "collectButtonLocalizationParamsManager", KitchenScene.LocalizedText(collect.transform, "Text", "UI/CupcakeCollect").GetComponent<I2.Loc.LocalizationParamsManager>(),
            "upgradeStorageText", new I2.Loc.LocalizedString("UI/UpgradeStorage"), "fullyUpgradedStorageText", new I2.Loc.LocalizedString("UI/StorageFullyUpgraded"));
        CupcakeCollectingWindow collecting = canvas.GetComponentInChildren<CupcakeCollectingWindow>(true);
        Wiring.Set(collecting, "descriptionLocalizationParamsManager", KitchenScene.LocalizedText(collecting.transform, "Description", "UI/CupcakeStorage").GetComponent<I2.Loc.LocalizationParamsManager>());

        LevelWindow levelWindow = canvas.GetComponentInChildren<LevelWindow>(true);
        // Program reads the window title through this "Title" child's params manager.
        Wiring.Set(levelWindow, "titleLocalParamsManager", KitchenScene.LocalizedText(levelWindow.transform, "Title", "UI/LevelTitle").GetComponent<I2.Loc.LocalizationParamsManager>());
        SettingsButton settingsButton = canvas.GetComponentInChildren<SettingsButton>(true);
        KitchenScene.OnTap(settingsButton.transform, "button", settingsButton.OnClick);
        SettingWindow_Manager settings = canvas.GetComponentInChildren<SettingWindow_Manager>(true);
        SettingsWindow_Audio audio = Wiring.Make<SettingsWindow_Audio>(settings.transform, "Audio");
        // OnTap returns the Button, so each state image is the Image on its "Sound" or "Music"
        // button.
        Wiring.With(audio, "soundImage", KitchenScene.OnTap(audio.transform, "Sound", audio.ChangeSoundState).GetComponent<Image>(),
            "musicImage", KitchenScene.OnTap(audio.transform, "Music", audio.ChangeMusicState).GetComponent<Image>());
        SettingsWindow_Language language = Wiring.Make<SettingsWindow_Language>(settings.transform, "Language");
        KitchenScene.OnTap(language.transform, "Change", language.ChangeLanguage);
        Wiring.With(language, "englishString", new I2.Loc.LocalizedString("UI/English"), "persianString", new I2.Loc.LocalizedString("UI/Persian"),
            "arabicString", new I2.Loc.LocalizedString("UI/Arabic"));
        // The gift button's object is stored on the settings manager, and its click calls
        // Button_Gift.
        Wiring.Set(settings, "giftBtn_object", KitchenScene.OnTap(settings.transform, "Gift", settings.Button_Gift).gameObject);
        Wiring.Fill(settings.gameObject);

        EventButton eventButton = canvas.GetComponentInChildren<EventButton>(true);
        KitchenScene.OnTap(eventButton.transform, "button", eventButton.OnClick);
        // The event button's notice text is the "UI/EventLocked" localized string.
        Wiring.Set(eventButton, "noticeText", new I2.Loc.LocalizedString("UI/EventLocked"));
    }

    /// <summary>The prefab of an achievement's row: a cup sprite per star count, three stars, and the claim button.</summary>
    private static AchievementItem AchievementItemPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("AchievementItem");
        AchievementItem item = prefab.AddComponent<AchievementItem>();
        // The empty array only supplies indexes 0 to 3, giving sprites Cup0 to Cup3.
        Wiring.With(item, "cupSprites", new Sprite[4].Select((x, i) => (Sprite)GameAssets.Placeholder(typeof(Sprite), "Cup" + i)).ToArray(),
            "stars", new[] { Wiring.Make<Image>(prefab.transform), Wiring.Make<Image>(prefab.transform), Wiring.Make<Image>(prefab.transform) },
            "starsAnimators", new[] { Wiring.Make<Animator>(prefab.transform), Wiring.Make<Animator>(prefab.transform), Wiring.Make<Animator>(prefab.transform) },
            "completedText", new I2.Loc.LocalizedString("UI/Completed"));
        Button take = Wiring.Make<Button>(prefab.transform, "takeRewardButton");
        UnityEngine.Events.UnityEventTools.AddPersistentListener(take.onClick, item.TakeReward);
        Wiring.Set(item, "takeRewardButton", take.gameObject);
        // The progress bar Image sits on a "progressBar" child of a "Progress" object.
        Wiring.Set(item, "progressBar", Wiring.Make<Image>(Wiring.Make("Progress", prefab.transform).transform, "progressBar"));
        Wiring.Fill(prefab);
        return item;
    }

    /// <summary>A GameEventListener: the scene's answer to an event.</summary>
    public static GameEventListener Listener(Transform parent, string gameEvent, UnityEngine.Events.UnityAction action)
    {
        // Both names come from one string: "OnLevelFound" names the object "OnLevelFoundListener"
        // and is also the GameEvent asset key.
        GameEventListener listener = Wiring.Make<GameEventListener>(parent, gameEvent + "Listener");
        UnityEngine.Events.UnityEvent response = new UnityEngine.Events.UnityEvent();
        UnityEngine.Events.UnityEventTools.AddPersistentListener(response, action);
        return Wiring.With(listener, "Event", GameAssets.Get<GameEvent>(gameEvent), "Listener", response);
    }

    /// <summary>A button of the window that closes it.</summary>
    public static Button CloseButton(GameObject window, string name)
    {
        Button button = Wiring.Make<Button>(window.transform, name);
        // Needs window's parent to be a WindowController, so the window must be a panel from
        // Window.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(button.onClick, window.transform.parent.GetComponent<WindowController>().CloseWindow);
        return button;
    }

    /// <summary>A menu button that raises the event its window opens by.</summary>
    public static Button EventButton(Transform parent, string name, string gameEvent)
    {
        Button button = Wiring.Make<Button>(parent, name);
        // Raising the named event opens the window whose controller has it as OpenWindowEvent.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(button.onClick, GameAssets.Get<GameEvent>(gameEvent).Raise);
        return button;
    }

    private static LevelWindow_Booster LevelWindowBooster(Transform parent, string booster)
    {
        // The booster name is both the object name and the ToggleableBooster asset key.
        return Wiring.Set(Wiring.Make<LevelWindow_Booster>(parent, booster), "booster", GameAssets.Get<ToggleableBooster>(booster));
    }

    /// <summary>A window: its controller, opened by the event, over an inactive panel holding the window's components.</summary>
    public static GameObject Window(Transform parent, string openEvent, params Type[] components)
    {
        // The first type names both objects: typeof(LevelWindow) gives "LevelWindowController" and
        // a "LevelWindow" panel, so components must not be empty.
        WindowController controller = Wiring.Make<WindowController>(parent, components[0].Name + "Controller");
        GameObject panel = Wiring.Make(components[0].Name, controller.transform, components);
        // Panels start closed, and the controller opens them when openEvent is raised.
        panel.SetActive(false);
        // Windows close on unscaled time, as a kitchen's windows open over the paused level.
        Animator animator = controller.gameObject.AddComponent<Animator>();
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Wiring.ClipEvent(animator, "Window_Close", "OnWindowClosed");
        // The controller receives the panel, its animator and the open event, looked up by name.
        Wiring.With(controller, "windowPanel", panel, "animator", animator, "OpenWindowEvent", GameAssets.Get<GameEvent>(openEvent));
        return panel;
    }
}
